/*
 * Keeps a growing list of smoke objects and reuses inactive ones before creating more from the
 * prefab. Objects go inactive by themselves when their SmokeController fades out, which lets
 * GetNextFree find them again. Deactivate hides them all at once, and Cleanup destroys them and
 * empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmokePool
{
    List<RectTransform> _Objects = new List<RectTransform>();

    public RectTransform GetNextFree(Vector3 pos, Transform prefab)
    {
        foreach (RectTransform rect_transform in _Objects)
        {
            if (rect_transform.gameObject.activeSelf == false)
            {
                rect_transform.gameObject.SetActive(true);
                rect_transform.transform.position = pos;
                rect_transform.transform.rotation = Quaternion.Euler(0, 0, 0);
                // A reused object needs Restart to reset its opacity and scale; a new one gets
                // this from its own Start.
                rect_transform.GetComponent<SmokeController>().Restart();
                return rect_transform;
            }
        }

        // The cast needs the prefab's root to be a RectTransform.
        RectTransform t = GameObject.Instantiate(prefab, pos, Quaternion.Euler(0, 0, 0)) as RectTransform;
        _Objects.Add(t);

        return t;
    }

    public void Deactivate()
    {
        foreach (RectTransform rect_transform in _Objects)
        {
            rect_transform.gameObject.SetActive(false);
        }
    }

    public void Cleanup()
    {
        foreach (RectTransform rect_transform in _Objects)
        {
            GameObject.Destroy(rect_transform.gameObject);
        }

        _Objects.Clear();
    }
}
