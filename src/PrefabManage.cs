/*
 * Loads a view from Resources and puts a copy of it on screen: under the given parent, or, with no
 * parent, as the top page under "Canvas" (where HomeScript's Back key handling looks for pages).
 * The copy keeps Unity's "(Clone)" name, which callers look up with GameObject.Find, for example
 * "Wating(Clone)" and "TipsPage(Clone)".
 */
using UnityEngine;

public static class PrefabManage
{
    public static GameObject loadPerfab(string path)
    {
        return loadPerfab(path, GameObject.Find("Canvas"));
    }

    /// <summary>
    /// The copy keeps the view's own local position and size inside the parent.
    /// </summary>
    public static GameObject loadPerfab(string path, GameObject parent)
    {
        GameObject obj = Object.Instantiate(Resources.Load<GameObject>(path));
        obj.transform.SetParent(parent.transform, false);
        return obj;
    }

    /// <summary>
    /// For objects moved by physics (the prize-pool coins): the copy starts at the parent's world
    /// position and is parented in world space.
    /// </summary>
    public static GameObject loadPerfab2(string path, GameObject parent)
    {
        GameObject obj = Object.Instantiate(Resources.Load<GameObject>(path));
        obj.transform.position = parent.transform.position;
        obj.transform.SetParent(parent.transform, true);
        return obj;
    }
}
