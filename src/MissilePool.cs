/*
 * Recycles missile objects: GetNextFree reactivates the first inactive pooled instance or
 * instantiates a new one from the prefab, Deactivate hides every instance so it can be reused, and
 * Cleanup destroys them all and empties the list. Init should run first, because new missiles
 * receive the stored controller.
 */
using System.Collections.Generic;
using UnityEngine;


public class MissilePool
{
    private BombyController _BombyController;

    private List<RectTransform> _Objects = new List<RectTransform>();
    
    public void Init(BombyController controller)
    {
        _BombyController = controller;
    }

    public RectTransform GetNextFree(Vector3 pos, Transform prefab)
    {
        foreach (RectTransform obj in _Objects)
        {
            if (!obj.gameObject.activeSelf)
            {
                obj.gameObject.SetActive(true);
                obj.transform.position = pos;
                obj.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                // Reused instances get Restart instead of Init, since Init already ran when they
                // were created.
                obj.GetComponent<BombyMissileController>().Restart();

                return obj;
            }
        }

        RectTransform newObj = Transform.Instantiate(prefab, pos, Quaternion.Euler(0f, 0f, 0f)) as RectTransform;
        newObj.GetComponent<BombyMissileController>().Init(_BombyController);

        // Only newly created instances are added, so the pool grows only when no inactive instance
        // exists.
        _Objects.Add(newObj);

        return newObj;
    }

    public void Deactivate()
    {
        foreach (RectTransform obj in _Objects)
        {
            obj.gameObject.SetActive(false);
        }
    }

    public void Cleanup()
    {
        foreach (RectTransform obj in _Objects)
        {
            GameObject.Destroy(obj.gameObject);
        }
        _Objects.Clear();
    }
}
