// Stand-in for the NGUI user-interface plug-in: its widgets hold what they are given and draw nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : MonoBehaviour
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
}

public class UIButton : MonoBehaviour
{
    public Color defaultColor = new Color(1, 1, 1, 1);
}

public class UITweener : MonoBehaviour
{
    public int tweenGroup;
    public float delay;

    /// <summary>How far the tween has run, from 0 to 1.</summary>
    public float tweenFactor;

    public void ResetToBeginning()
    {
        tweenFactor = 0;
    }

    public void PlayForward()
    {
        enabled = true;
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
            go.SetActive(state);
    }

    /// <summary>
    /// Instantiates the prefab as a child of the parent.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var child = Object.Instantiate(prefab);
        child.transform.SetParent(parent.transform);
        return child;
    }
}
