using System.Collections.Generic;
using System.Text;

/// <summary>
/// One row of the store table: a product bought through IapManager. ShopManager looks rows up by
/// key, buys IapId and grants GetCoin coins on success.
/// </summary>
public class StoreTemplate
{
	/// <summary>
	/// Lookup key, also the product name that ShopManager switches on, e.g. "NoAds".
	/// </summary>
	public string key;
	/// <summary>
	/// Store SKU. UISetting's restore recognises the no-ads SKU by this same text.
	/// </summary>
	public string IapId;
	/// <summary>
	/// Coins granted on a successful purchase; 0 grants none.
	/// </summary>
	public int GetCoin;

	#region 静态取全部key获取列表，map对象，单个key获取
	protected static Dictionary<string ,StoreTemplate> msData = new Dictionary<string,StoreTemplate>();
	protected static bool msIsInit = false;

	public static Dictionary<string ,StoreTemplate> Dic()
	{
		if(!msIsInit){
			msIsInit=true;
			StoreTemplate storeTemplate;
			storeTemplate=new StoreTemplate();
			storeTemplate.key="NoAds";
			storeTemplate.IapId="st20200616phonoads";
			storeTemplate.GetCoin=0;
			msData.Add(storeTemplate.key,storeTemplate);
		}
		return msData;
	}
	
	/// <summary>
	/// 为配置扩展，根据可变参数取单个例子
	/// </summary>
	public static StoreTemplate Tem(params object[] keys){
		Dic();
		StringBuilder key=new StringBuilder(keys[0].ToString());
		if(keys.Length>1){
			for(int i=1;i<keys.Length;i++){
				key.Append(":").Append(keys[i].ToString());
			}
		}
		StoreTemplate returnObj;
		if(msData.TryGetValue(key.ToString(),out returnObj)){
			return returnObj;
		}
		// An unknown key returns null.
		return null;
	}

	#endregion
}
