using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stack-backed pool, so the most recently returned object is handed out first.
/// </summary>
public abstract class ObjectsPool<PoolObjectType>
{
    //pool objects stored in the collection
    private Stack<PoolObjectType> poolObjects;

    //initial count of objects in the pool
    protected int initialPoolObjectsCount;

    //use this method to get non cached objects
    protected abstract PoolObjectType GetNonCachedObject();

    //create object pool
    public ObjectsPool(int poolSize)
    {
        poolObjects = new Stack<PoolObjectType>();
        initialPoolObjectsCount = poolSize;
    }

    //check if there are cached objects in the collection
    public PoolObjectType GetCachedObject()
    {
        // When the pool is empty, a new object is created instead of failing. The pool therefore
        // has no upper bound.
        if (poolObjects.Count > 0)
        {
            return RemoveFromPool();
        }

        return GetNonCachedObject();
    }

    //get object from cache and remove it from the collection
    public PoolObjectType RemoveFromPool()
    {
        //remove object from pool
        return poolObjects.Pop();
    }

    //add object to collection
    public void AddToPool(PoolObjectType poolObject)
    {
        poolObjects.Push(poolObject);
    }
}
