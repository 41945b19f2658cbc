/*
 * Keeps a growing list of projectile objects for ShootyController and reuses inactive ones before
 * making new copies. A new copy comes from the given prefab and is initialised with the
 * controller, so the prefab must carry a ProjectileController. Cleanup destroys everything the
 * pool has made.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombPool
{
    private ShootyController _ShootyController;

    private List<RectTransform> _Objects = new List<RectTransform>();

    public void Init(ShootyController controller)
    {
        _ShootyController = controller;
    }

    public virtual RectTransform GetNextFree(Vector3 pos, Transform prefab)
    {
        // Reuse picks the first inactive object in creation order and resets its position and
        // rotation, since those still hold values from its last use.
        foreach (RectTransform obj in _Objects)
        {
            if (!obj.gameObject.activeSelf)
            {
                obj.gameObject.SetActive(true);
                obj.transform.position = pos;
                obj.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

                return obj;
            }
        }

        // The copy is made without a parent, so pos is a world position.
        RectTransform newObj = Transform.Instantiate(prefab, pos, Quaternion.Euler(0f, 0f, 0f)) as RectTransform;
        newObj.GetComponent<ProjectileController>().Init(_ShootyController);

        _Objects.Add(newObj);

        return newObj;
    }

    public void Cleanup()
    {
        foreach (RectTransform obj in _Objects)
        {
            GameObject.Destroy(obj.gameObject);
        }
        // Clearing the list after destroying keeps later calls from touching destroyed objects.
        _Objects.Clear();
    }
}
