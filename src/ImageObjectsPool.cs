/*
 * Pools UI Image copies of a template and builds on the generic stack pool. The constructor clones
 * the template initialPoolObjectsCount times and stores each clone inactive under the container.
 * RemoveFromPool reactivates each object it pops, and AddToPool deactivates and reparents each
 * object it pushes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageObjectsPool : ObjectsPool<Image>
{
    //this is the prefab that will be used
    private GameObject _itemTemplate;

    //parent object for all the pool objects we create
    private Transform _objectsContainer;

    public ImageObjectsPool(int poolSize, Image itemTemplate, Transform objectsContainer)
        : base(poolSize)
    {
        _itemTemplate = itemTemplate.gameObject;
        _objectsContainer = objectsContainer;
        // Must come after the two assignments, because cloning and parenting read them.
        FillPoolObjects();
    }

    public void FillPoolObjects()
    {
        // Counts from 1 to the size inclusive, so a pool size of 30 creates 30 clones.
        for (int i = 1; i <= initialPoolObjectsCount; i++)
        {
            var poolObject = GetNonCachedObject();
            AddToPool(poolObject);
        }
    }

    protected override Image GetNonCachedObject()
    {
        // Instantiated without a parent; AddToPool then moves the clone under the container.
        GameObject go = Object.Instantiate<GameObject>(_itemTemplate);
        return go.GetComponent<Image>();
    }

    /// <summary>
    /// This hides the base method only when called through this type. The base GetCachedObject
    /// calls the base pop, so objects taken that way stay inactive until the caller activates them.
    /// </summary>
    public new Image RemoveFromPool()
    {
        var poolObject = base.RemoveFromPool();
        poolObject.gameObject.SetActive(true);

        return poolObject;
    }

    public new void AddToPool(Image poolObject)
    {
        base.AddToPool(poolObject);
        poolObject.gameObject.SetActive(false);
        poolObject.transform.SetParent(_objectsContainer);
    }
}
