/*
 * Holds every registered item in allItems plus fixed and normal sublists, filled according to
 * myUpdate. Items with none are kept only in allItems, so they take part in reset, sleep and
 * dispose but never receive DoUpdate. The two update passes skip inactive objects, so a collected
 * item stops updating until a reset reactivates it. Disposal rebuilds the sublists from what
 * remains in allItems.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpdateableLevelItemsManager
{
    private List<UpdateableBase> allItems;
    private List<UpdateableBase> fixedUpdateItems;
    private List<UpdateableBase> normalUpdateItems;

    public UpdateableLevelItemsManager()
    {
        allItems = new List<UpdateableBase>();
        fixedUpdateItems = new List<UpdateableBase>();
        normalUpdateItems = new List<UpdateableBase>();
    }


    public void AddItem(UpdateableBase item)
    {
        // A duplicate add is ignored. myUpdate is read only at this point, and a later change
        // matters only once SortUpdateLists rebuilds the sublists.
        if (!allItems.Contains(item))
        {
            allItems.Add(item);
            
            if (item.myUpdate == UpdateableBase.UpdateTypeUDB.fixedUD)
            {
                fixedUpdateItems.Add(item);
            }

            if (item.myUpdate == UpdateableBase.UpdateTypeUDB.normalUD)
            {
                normalUpdateItems.Add(item);
            }
            item.StoreInitialState();            
        }
    }


    public void ResetAll()
    {
        for (int i = 0; i < allItems.Count; i++)
        {
            allItems[i].ResetToInitialState();
        }
    }


    public void DoFixedUpdate()
    {        
        for (int i = 0; i < fixedUpdateItems.Count; i++)
        {
            // activeSelf ignores parents, so an active item under an inactive parent is still
            // updated.
            if (fixedUpdateItems[i].gameObject.activeSelf)
            {
                fixedUpdateItems[i].DoUpdate();
            }
        }
    }


    public void DoNormalUpdate()
    {
        for (int i = 0; i < normalUpdateItems.Count; i++)
        {
            if (normalUpdateItems[i].gameObject.activeSelf)
            {
                normalUpdateItems[i].DoUpdate();
            }
        }   
    }


    public void SleepAll()
    {
        foreach (UpdateableBase item in allItems)
        {
            item.DoPause();
            // Items without a Rigidbody2D get only DoPause.
            if (item.rigidbody2D)
            {
                item.rigidbody2D.Sleep();
            }            
        }
    }
        
    public void WakeAll()
    {
        foreach (UpdateableBase item in allItems)
        {
            item.DoResume();
            if (item.rigidbody2D)
            {
                item.rigidbody2D.WakeUp();
            }
        }
    }
    

    public void ResetInSection(LevelBase levelBase)
    {
        for (int i = 0; i < allItems.Count; i++)
        {
            // Items with no level are never reset by section.
            if (allItems[i].myLevel != null)
            {
                if (allItems[i].myLevel == levelBase)
                {
                    allItems[i].ResetToInitialState();
                }
            }
        }
    }

    public List<UpdateableBase> GetItemsOfType<T>()
    {
        List<UpdateableBase> list = new List<UpdateableBase>();

        for (int i = 0; i < allItems.Count; i++)
        {
            // The type must match exactly. GetItemsOfType<UpdateableBase>() returns only plain
            // base instances, never subclasses.
            if (allItems[i].GetType() == typeof(T))
            {
                list.Add(allItems[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Removing an item that was never added does nothing. Disposal only happens when requested, as
    /// the rocket does on hitting the ground.
    /// </summary>
    public void RemoveItem(UpdateableBase item, bool dispose = false)
    {
        if (fixedUpdateItems.Contains(item))
        {
            fixedUpdateItems.Remove(item);
        }
        if (normalUpdateItems.Contains(item))
        {
            normalUpdateItems.Remove(item);
        }
        if (allItems.Contains(item))
        {
            allItems.Remove(item);
        }

        if (dispose)
        {
            item.Dispose();
        }
    }

    

    public void DisposeAll()
    {
        if (allItems != null)
        {
            for (int i = 0; i < allItems.Count; i++)
            {
                allItems[i].Dispose();
            }
            allItems = new List<UpdateableBase>();
        }
        // allItems is empty by now, so the rebuild leaves both sublists empty.
        SortUpdateLists();
    }


    public void DisposeLevelItems()
    {        
        List<UpdateableBase> list = new List<UpdateableBase>();
        
        
        if (allItems != null)
        {        
            for (int i = 0; i < allItems.Count; i++)
            {
                if (allItems[i].isLevelItem)
                {
                    allItems[i].Dispose();
                }
                else
                {
                    // Items that are not level items are kept in their original order.
                    list.Add(allItems[i]);
                }
            }
            allItems = list;
        }
     
        SortUpdateLists();
    }


    /// <summary>
    /// Rebuilds both sublists from allItems using each item's current myUpdate.
    /// </summary>
    private void SortUpdateLists()
    {
        if (allItems != null)
        {
            normalUpdateItems = new List<UpdateableBase>();
            fixedUpdateItems = new List<UpdateableBase>();
                             
            for (int i = 0; i < allItems.Count; i++)
            {
                if (allItems[i].myUpdate == UpdateableBase.UpdateTypeUDB.fixedUD)
                {
                    fixedUpdateItems.Add(allItems[i]);
                }

                if (allItems[i].myUpdate == UpdateableBase.UpdateTypeUDB.normalUD)
                {
                    normalUpdateItems.Add(allItems[i]);
                }
            }
        }
    }

}
