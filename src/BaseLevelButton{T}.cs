/*
 * Typed layer over the level button: Init stores the info in the base property and passes it, cast
 * to T, to the subclass Init. Info casts it back, so an info of another type reads as null.
 */
using UnityEngine;

public abstract class BaseLevelButton<T> : BaseLevelButton where T: LevelInfo
{
    public UISprite lid;
    public GameObject shards;

    public new T Info
    {
        get { return base.Info as T; }    
    }

    public override void Init(LevelInfo info)
    {
        base.Info = info;
        Init(info as T);
    }

    protected abstract void Init(T info);

    public void ColorTheLid()
    {
        // Worlds other than 1 to 4 leave the lid color as it was.
        if (Info.World == 1) lid.color = new Color(0.55f, 0.63f, 0.26f);
        else if (Info.World == 2) lid.color = new Color(0.17f, 0.30f, 0.38f);
        else if (Info.World == 3) lid.color = new Color(0.71f, 0.67f, 0.00f);
        else if (Info.World == 4) lid.color = new Color(0.00f, 0.00f, 0.00f);
    }

    public override void DisplayShards(bool display)
    {
        shards.SetActive(display);
        shards.GetComponent<TweenPosition>().duration = UnityEngine.Random.Range(1.5f, 4f);
    }
}
