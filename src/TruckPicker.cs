/*
 * Runs the truck selection screen. It shows a preview for the truck picked in TruckSelection and
 * checks the inventory for that truck's item. When the truck is unlocked, it swaps the live truck
 * for that type and remembers the choice in PersistentData. setTruckSelection cycles through the
 * types, and Update reapplies the choice whenever TruckSelection changes elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TruckPicker : MonoBehaviour
{
    [SerializeField] private GameObject Dump;
    [SerializeField] private GameObject Box;
    [SerializeField] private GameObject Classic;
    [SerializeField] private GameObject Test;
    [SerializeField] private GameObject TestDos;
    [SerializeField] private GameObject tDump;
    [SerializeField] private GameObject tBox;
    [SerializeField] private GameObject tClassic;
    [SerializeField] private GameObject tBed;
    [SerializeField] private GameObject tMonster;
    [SerializeField] private Text truckTitle;
    /// <summary>
    /// This is the selection last applied. Update compares it with TruckSelection to detect outside
    /// changes.
    /// </summary>
    private eTruckPick dTruck;
    public GameObject lockObj;

    // Start is called before the first frame update
    void Start()
    {
        // Starts from the last truck that was unlocked, so a locked preview from earlier is not
        // restored.
        if (PersistentData.instance != null)
        {
            TruckSelection.S.setTruck(PersistentData.instance.validTruck);
        }
        UpdateSelect();
    }

    void DeactivateTrucks()
    {
        Classic.SetActive(false);
        Box.SetActive(false);
        Dump.SetActive(false);
        Test.SetActive(false);
        TestDos.SetActive(false);
    }

    void UpdateSelect()
    {
        if (TruckSelection.S)
        {
            dTruck = TruckSelection.S.dTruck;
            List<Item> itemList = GameManager.instance.getItems();
            // The classic truck is always unlocked. Other trucks unlock only when an item with the
            // matching name is in the inventory.
            bool locked = true;

            if(dTruck != eTruckPick.classic)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (dTruck == eTruckPick.box && itemList[i].itemName == "Box Truck")
                    {
                        locked = false;
                        break;
                    }
                    else if (dTruck == eTruckPick.dump && itemList[i].itemName == "Dump Truck")
                    {
                        locked = false;
                        break;
                    }
                    else if (dTruck == eTruckPick.bed && itemList[i].itemName == "Bed Car")
                    {
                        locked = false;
                        break;
                    }
                    else if (dTruck == eTruckPick.monster && itemList[i].itemName == "Monster Truck")
                    {
                        locked = false;
                        break;
                    }
                }
            }
            else
            {
                locked = false;
            }

            // The preview and title always change. Only an unlocked pick is stored and swapped in,
            // so a locked one leaves the previous truck in play.
            switch (dTruck)
            {
                case eTruckPick.classic:
                    truckTitle.text = "Classic Truck";
                    DeactivateTrucks();
                    Classic.SetActive(true);

                    if (PersistentData.instance != null) PersistentData.instance.validTruck = eTruckPick.classic;
                    replaceTruck(tClassic);
                    break;
                case eTruckPick.box:
                    truckTitle.text = "Box Truck";
                    DeactivateTrucks();
                    Box.SetActive(true);
                    if (!locked)
                    {
                        if (PersistentData.instance != null) PersistentData.instance.validTruck = eTruckPick.box;
                        replaceTruck(tBox);
                    }
                    break;
                case eTruckPick.dump:
                    truckTitle.text = "Dump Truck";
                    DeactivateTrucks();
                    Dump.SetActive(true);
                    if (!locked)
                    {
                        if (PersistentData.instance != null) PersistentData.instance.validTruck = eTruckPick.dump;
                        replaceTruck(tDump);
                    }
                    break;
                case eTruckPick.bed:
                    truckTitle.text = "Bed Car";
                    DeactivateTrucks();
                    // The Bed Car preview is the object named Test, and the Monster Truck preview
                    // uses TestDos.
                    Test.SetActive(true);
                    if (!locked)
                    {
                        if (PersistentData.instance != null) PersistentData.instance.validTruck = eTruckPick.bed;
                        replaceTruck(tBed);
                    }
                    break;
                case eTruckPick.monster:
                    truckTitle.text = "Monster Truck";
                    DeactivateTrucks();
                    TestDos.SetActive(true);
                    if (!locked)
                    {
                        if (PersistentData.instance != null) PersistentData.instance.validTruck = eTruckPick.monster;
                        replaceTruck(tMonster);
                    }
                    break;
            }

            // lockObj shows only while the previewed truck is locked.
            if(locked)
            {
                lockObj.SetActive(true);
            }
            else
            {
                lockObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The new truck keeps the old one's position and rotation, and the static reference points to
    /// it. Destroy takes effect at the end of the frame, so both trucks exist until then.
    /// </summary>
    private void replaceTruck(GameObject truck)
    {
        GameObject previousTruck = TruckController.truck.gameObject;
        Vector3 prevPos = previousTruck.transform.position;
        Quaternion prevRot = previousTruck.transform.rotation;
        Destroy(previousTruck);

        GameObject newTruck = Instantiate(truck);
        newTruck.transform.position = prevPos;
        newTruck.transform.rotation = prevRot;

        TruckController.truck = newTruck.GetComponent<TruckController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Polling here catches selection changes made by other scripts.
        if (TruckSelection.S && TruckSelection.S.dTruck != dTruck)
        {
            UpdateSelect();
        }
    }
    /// <summary>
    /// Stepping right goes classic, box, dump, bed, monster and back to classic. Left goes the
    /// other way, so monster with right gives classic.
    /// </summary>
    public void setTruckSelection(bool right)
    {
        eTruckPick nextPick;
        if (dTruck == eTruckPick.classic)
        {
            if (right)
                nextPick = eTruckPick.box;
            else
                nextPick = eTruckPick.monster;
        }
        else if (dTruck == eTruckPick.box)
        {
            if (right)
                nextPick = eTruckPick.dump;
            else
                nextPick = eTruckPick.classic;
        }
        else if (dTruck == eTruckPick.dump)
        {
            if (right)
                nextPick = eTruckPick.bed;
            else
                nextPick = eTruckPick.box;
        }
        else if (dTruck == eTruckPick.bed)
        {
            if (right)
                nextPick = eTruckPick.monster;
            else
                nextPick = eTruckPick.dump;
        }
        else if (dTruck == eTruckPick.monster)
        {
            if (right)
                nextPick = eTruckPick.classic;
            else
                nextPick = eTruckPick.bed;
        }
        else
        {
            // This branch is reached only for a value outside the five enum members.
            Debug.LogError("Truck Selection error!");
            return;
        }

        // UpdateSelect runs at once and syncs dTruck, so Update does not apply the same change
        // again.
        TruckSelection.S.setTruck(nextPick);
        UpdateSelect();
    }
}
