/*
 * Exercises the pool types. PoolList builds one pool per prefab under a holder, and each pool
 * prewarms copies, hands them out active, takes them back inactive and destroys surplus copies.
 * Every copy carries a PrefabRef naming its prefab, which is how a copy is traced back to its
 * pool.
 */
using Pools;
using UnityEngine;
using UnityHost;
using Xunit;

public class PoolTests : SceneTest
{
    AnyType[] Prefabs(int count)
    {
        AnyType[] prefabs = new AnyType[count];
        for (int i = 0; i < count; i++)
        {
            GameObject prefab = Prefab("Prefab" + i);
            prefabs[i] = prefab.AddComponent<AnyType>();
            // A renderer three units wide per prefab, which GetDefaultSize later reports as 3.
            Host.Add<Renderer>(prefab, "bounds", new Bounds(Vector3.zero, new Vector3(3, 1, 1)));
        }
        return prefabs;
    }

    GameObject Holder()
    {
        GameObject holder = Obj("Holder");
        Start(holder);
        return holder;
    }

    [Fact]
    public void DemoPoolStartHandsEachCopyBackToAPool()
    {
        AnyType[] prefabs = Prefabs(2);
        GameObject holder = Obj("Holder");
        GameObject demo = Obj("DemoPool");
        Host.Add<DemoPool>(demo, "manyPrefabs", prefabs, "poolTempHolder", holder);
        Start(holder, demo);
        Host.Run(Host.FrameTime);

        // 10 + 10 prewarmed, 10 more for the second list; each copy taken goes back to its own pool.
        Assert.Equal(30, holder.transform.childCount);
        foreach (Transform copy in holder.transform)
        {
            Assert.False(copy.gameObject.activeSelf);
            Assert.Contains(copy.GetComponent<PrefabRef>().prefab, prefabs);
        }
    }

    [Fact]
    public void PoolListCapsEachPoolAndWrapsIds()
    {
        AnyType[] prefabs = Prefabs(3);
        GameObject holder = Holder();
        // The last argument, 5, is how many copies each pool makes up front, so three prefabs give
        // 15. Pool ids wrap by the pool count (7 mod 3 is 1), and a prefab not in the list gets id
        // 3, one past the last.
        PoolList<AnyTypePool, AnyType> pools = new PoolList<AnyTypePool, AnyType>(prefabs, holder, 10, 5);

        Assert.Equal(15, holder.transform.childCount);
        Assert.Same(pools.GetPool(1), pools.GetPool(7));
        Assert.Same(pools.GetPool(2), pools.GetPoolByPrefab(prefabs[2]));
        Assert.Equal(1, pools.GetPoolIDByPrefab(prefabs[1]));
        Assert.Equal(3, pools.GetPoolIDByPrefab(Prefabs(1)[0]));
        Assert.Contains(pools.GetRandomPool(), new[] { pools.GetPool(0), pools.GetPool(1), pools.GetPool(2) });
        AnyType copy = pools.GetPool(2).GetObject(null);
        Assert.Same(pools.GetPool(2), pools.GetPoolByObject(copy));
    }

    [Fact]
    public void PoolObjectReusesTheOldestAndDestroysSurplusCopies()
    {
        AnyType prefab = Prefabs(1)[0];
        GameObject holder = Holder();
        AnyTypePool pool = PoolList<AnyTypePool, AnyType>.Create(prefab, holder, 10, 5);
        Assert.Equal(5, holder.transform.childCount);

        // Five GetObject calls use up the five prewarmed copies. The sixth makes a new copy under
        // the given parent, tagged with its prefab.
        AnyType first = pool.GetObject(null);
        Assert.True(first.gameObject.activeSelf);
        for (int i = 0; i < 4; i++)
            pool.GetObject(null);
        AnyType made = pool.GetObject(holder.transform);
        Assert.Same(holder.transform, made.transform.parent);
        Assert.Same(prefab, made.GetComponent<PrefabRef>().prefab);

        // A returned copy is deactivated and is the next one handed out.
        pool.AddToPool(first);
        Assert.False(first.gameObject.activeSelf);
        Assert.Same(first, pool.GetObject(null));
        pool.AddToPool(first);
        pool.AddToPool(made);
        // The holder now holds the five prewarmed copies plus the one that was made.
        Assert.Equal(6, holder.transform.childCount);
        Assert.Equal(3f, pool.GetDefaultSize());

        // ClearPool destroys first and made, the copies waiting in the pool, and leaves the four
        // still handed out.
        pool.ClearPool();
        Assert.True(first == null && made == null);
        Assert.Equal(4, holder.transform.childCount);

        // MakePool with a last argument of 2 adds two copies to the same holder, taking it from 4
        // to 6.
        Assert.True(PoolObject<AnyType>.MakePool(3, holder.transform, prefab, 2) != null);
        Assert.Equal(6, holder.transform.childCount);
    }
}
