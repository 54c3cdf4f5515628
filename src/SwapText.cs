/*
 * Awake shows text1 and hides text2; swap flips the visibility of both.
 */
using UnityEngine;

public class SwapText : MonoBehaviour {
     public GameObject text1;
     public GameObject text2;
     void Awake () {
         text1.SetActive(true);
         text2.SetActive(false);
     }
    public void swap()
    {
            text1.SetActive(!text1.activeSelf);
            text2.SetActive(!text2.activeSelf);
    }
}
