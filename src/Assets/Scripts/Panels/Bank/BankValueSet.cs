/*
 * Fills one bank pack's labels from a MoneyItem: the formatted price and amount, an optional info
 * line and the item's description.
 */
using UnityEngine;

public class BankValueSet : MonoBehaviour {
    public UILabel priceLabel;
    public UILabel mountLabel;
	public UILabel descriptLabel;
	public UILabel infoLabel;


	int count;
    public void SetValue(MoneyItem _item)
    {
        priceLabel.text = PersistValues.PriceFormat(_item.Price);
        mountLabel.text = PersistValues.MountFormat(_item.Count);
		
		// count holds the numeric id, not an amount. Ids below 20023 read as coins, so "20021"
		// gives " coins".
		count = int.Parse(_item.Id);
		
		if(infoLabel!=null)
		{
			infoLabel.text = "You will get " + mountLabel.text;
			infoLabel.text += count<20023 ? " coins" : " diamonds";
		}
		
		if(descriptLabel!=null)
			descriptLabel.text = _item.Description;
    }
}
