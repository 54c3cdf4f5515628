/*
 * Keeps one TruckSelection across scene loads, holding the chosen truck type. The first instance
 * to start becomes S and defaults to classic, and later copies destroy themselves.
 */
using UnityEngine;

public enum eTruckPick
{
    classic, box, dump, bed, monster
};

public class TruckSelection : MonoBehaviour
{
    static public TruckSelection S;
    public eTruckPick dTruck;

    private void Start()
    {
        if (!S)
        {
            // A copy created in a later scene is destroyed, so S keeps its selection between
            // scenes.
            S = this;
            DontDestroyOnLoad(gameObject);
            dTruck = eTruckPick.classic;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void setTruck(eTruckPick tp)
    {
        dTruck = tp;
    }
}
