/*
 * Item whose price, currency type, count and per-use unit are kept in PlayerPrefs under keys made
 * from Id. The constructor writes its values only while PersistValues.isDataInit is not 1.
 */
using UnityEngine;


public class NormalItem : Item {

    /// <summary>
    /// 普通物品，用来价钱，装备或者其他
    /// </summary>
    /// <param name="_id">编号</param>

    public NormalItem(string _id,string _des, float _price, MoneyTypeEnum _type, int _unit)
    {
        Id = _id;
        if(PersistValues.isDataInit==1) return;
        Description = _des;
        Price = _price;
        MoneyType = _type;
        Unit = _unit;
    }

    /// <summary>
    /// 物品价格
    /// </summary>
    public float Price
    {
        get { return PlayerPrefs.GetFloat(Id + "price"); }
        set { PlayerPrefs.SetFloat(Id + "price", value); }
    }

    /// <summary>
    /// 货币类型
    /// </summary>
    public MoneyTypeEnum MoneyType
    {
        // The enum is stored as its int value; a missing key reads as 0 and casts to the member
        // whose value is 0.
        get { return (MoneyTypeEnum)PlayerPrefs.GetInt(Id + "moneytype"); }
        set { PlayerPrefs.SetInt(Id + "moneytype", (int)value); }
    }

    /// <summary>
    /// 物品数量
    /// </summary>
    public int Count
    {
        // Price and Unit also read 0 for a missing key, through the PlayerPrefs default.
        get { return PlayerPrefs.GetInt(Id + "count", 0); }
        set { PlayerPrefs.SetInt(Id + "count", value); }
    }

    /// <summary>
    /// 单次使用的数据
    /// </summary>
    public int Unit
    {
        get { return PlayerPrefs.GetInt(Id + "unit"); }
        set { PlayerPrefs.SetInt(Id + "unit", value); }
    }


}
