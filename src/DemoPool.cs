using UnityEngine;

public class DemoPool : MonoBehaviour
{
    public AnyType[] manyPrefabs; //однтоипные объекты
    public GameObject poolTempHolder; //папка для хранения объектов


    void Start ()
    {
        //реализация пула анотипных объетков. в примере - коллайдеры
        Pools.PoolList<Pools.AnyTypePool, AnyType> tempColliderPool = new Pools.PoolList<Pools.AnyTypePool, AnyType>(manyPrefabs, poolTempHolder, 10, 10);
        // PoolList adds one pool component per prefab to poolTempHolder, prewarming 10 copies each
        // and holding at most 10.
        Pools.AnyTypePool pool = tempColliderPool.GetRandomPool(); //вытаскиваем случайный список объектов типа prefab[i]
        AnyType temp = pool.GetObject(this.transform); //вытаскиваем случайный объект этого типа
        // The lookup goes through the PrefabRef the pool put on the object, so any object from
        // GetObject can find its own pool.
        Pools.AnyTypePool poolSelf = tempColliderPool.GetPoolByObject(temp); // вытаскиваем список, в котором должен храниться объект
        poolSelf.AddToPool(temp); // возвращаем объект обратно в пул
        //--------пул объедтків одного типу (стосовно gameobject це буде той самий префаб)-------
        Pools.PoolList<Pools.AnyTypePool, AnyType> tempColliderPool2 = new Pools.PoolList<Pools.AnyTypePool, AnyType>(manyPrefabs[0], poolTempHolder, 10, 10);
        pool = tempColliderPool2.GetPool(); //вытаскиваем первый список объектов
        temp = pool.GetObject(this.transform);
        poolSelf = tempColliderPool2.GetPoolByObject(temp);
        poolSelf.AddToPool(temp);
    }
}
