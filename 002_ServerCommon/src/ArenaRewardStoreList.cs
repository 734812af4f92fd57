/*
 * Fills one arena store entry from a shop product by matching its pidx against the arena shop
 * table, then sets the title, sprite icon, reward-type icon and price, wires the buy button to the
 * given callback and shows the sold marker when the product is sold. SetRealTimeArenaStoreProduct
 * sets everything up. SetBuyComplete later swaps in the updated product and refreshes only the
 * sold marker.
 */
using UnityEngine;
using ServerCommon.DataTables;
using ServerCommon;
using ServerCommon.RealTimeArena;

public class ArenaRewardStoreList : MonoBehaviour 
{
    private RealTimeArenaShopProduct Product;
   
	public UILabel ProductTitle;
	public UITexture ProductIcon_Texture;
	public UISprite ProductIcon_Sprite;
	public UILabel ProductPrice;
	public UIButton BuyButton;		
	public GameObject CompleteObject;

    public UISprite RewardIcon;
    
	public delegate void BuyItemDelegate(ServerCommon.RealTimeArena.RealTimeArenaShopProduct _product);

	private BuyItemDelegate BuyDlg = null;
	public ServerCommon.RealTimeArena.RealTimeArenaShopProduct ProductInfo
	{
        get
        {
            return Product;
        }
	}

    public void SetRealTimeArenaStoreProduct( RealTimeArenaShopProduct _product, BuyItemDelegate _dlg )
    {
        Product = _product;
        BuyDlg = _dlg;
        var productInfo = TableManagerCS.instance.RealTimeArenaTable.shopproduct.Find((row) => {
            return row.pidx == _product.pidx;
        });

        // With no matching row, this returns before the labels, the button handler and the sold
        // marker are set, so they keep whatever they showed before.
        if( productInfo == null )
        {
            Debug.LogError( "Product Info is Null !" );
            return;
        }

        ProductTitle.text = SSLocalization.Get( "ArenaStore", productInfo.csv );
        
        ProductIcon_Texture.gameObject.SetActive(false );
        ProductIcon_Sprite.gameObject.SetActive( true );
        ProductIcon_Sprite.spriteName = productInfo.img;

        RewardIcon.spriteName = TableManagerCS.instance.FindIconName( (ServerCommon.RewardType)productInfo.ptype );

        ProductPrice.text = _product.price.ToString();


        // The handler reads the Product field when clicked rather than the argument, so after
        // SetBuyComplete the callback receives the updated product.
        EventDelegate.Set(BuyButton.onClick, delegate () 
        {
			if(BuyDlg != null) BuyDlg(Product);
        } );

        CompleteObject.SetActive( _product.bSold );
    }

    public void SetBuyComplete( RealTimeArenaShopProduct _product )
    {
        Product = _product;
        CompleteObject.SetActive( _product.bSold );
    }
}
