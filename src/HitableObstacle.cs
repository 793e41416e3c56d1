/// <summary>
/// A decal that stops bolts, such as a tree; a tree-buster bolt clears it away.
/// </summary>
public class HitableObstacle : Hitable
{
    public override void HitReaction(Rock rock)
    {
        if (rock.isTreeBuster)
            Destroy(gameObject);
    }
}
