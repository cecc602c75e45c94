// Stand-in for 2D Toolkit (tk2d): sprites, text meshes and sprite animators that only keep what is
// set, so that it can be read back and shown (a sprite is its name). Written for this project from
// what its scripts call; not 2D Toolkit's code.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public string spriteName = "";
    public tk2dSpriteCollectionData Collection;

    public void SetSprite(string newSpriteName) { spriteName = newSpriteName; }

    public void SetSprite(tk2dSpriteCollectionData newCollection, string newSpriteName)
    {
        Collection = newCollection;
        spriteName = newSpriteName;
    }

    internal override void CopyStubState(Component src, Func<object, object> remap)
    {
        base.CopyStubState(src, remap);
        tk2dSprite s = (tk2dSprite)src;
        color = s.color;
        scale = s.scale;
        spriteName = s.spriteName;
        Collection = (tk2dSpriteCollectionData)remap(s.Collection);
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";

    public void Commit() { }

    internal override void CopyStubState(Component src, Func<object, object> remap)
    {
        base.CopyStubState(src, remap);
        text = ((tk2dTextMesh)src).text;
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public bool IsPlaying { get; private set; }

    public void Play() { IsPlaying = true; }

    public void StopAndResetFrame() { IsPlaying = false; }

    internal override void CopyStubState(Component src, Func<object, object> remap)
    {
        base.CopyStubState(src, remap);
        IsPlaying = ((tk2dSpriteAnimator)src).IsPlaying;
    }
}
