/// <summary>
/// Currency pack whose count and price are kept in PlayerPrefs under Id plus "count" or "price",
/// both defaulting to 0. The constructor writes them only while PersistValues.isDataInit is not 1.
/// </summary>
public class MoneyItem : Item {

    public int Count{
        get{ return UnityEngine.PlayerPrefs.GetInt(Id+"count",0);}
        set{UnityEngine.PlayerPrefs.SetInt(Id+"count",value);}
    }

    public float Price
    {
        get { return UnityEngine.PlayerPrefs.GetFloat(Id + "price", 0); }
        set { UnityEngine.PlayerPrefs.SetFloat(Id + "price", value); }
    }

    public MoneyItem(string _id, int _count, float _price)
    {
        Id = _id;
        if(PersistValues.isDataInit==1) return;
        Count = _count;
        Price = _price;
    }

}
