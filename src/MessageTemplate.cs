using System.Collections.Generic;
using System.Text;

/// <summary>
/// One row of the message table: the texts of the local notifications that ApplicationScene
/// schedules when the game goes to the background.
/// </summary>
public class MessageTemplate
{
	/// <summary>
	/// Colon-joined lookup key such as "notify:nextday".
	/// </summary>
	public string key;
	/// <summary>
	/// Notification text.
	/// </summary>
	public string Text;

	#region 静态取全部key获取列表，map对象，单个key获取
	protected static Dictionary<string ,MessageTemplate> msData = new Dictionary<string,MessageTemplate>();
	protected static bool msIsInit = false;

	public static Dictionary<string ,MessageTemplate> Dic()
	{
		if(!msIsInit){
			msIsInit=true;
			MessageTemplate messageTemplate;
			messageTemplate=new MessageTemplate();
			messageTemplate.key="notify:nextday";
			messageTemplate.Text="New puzzles are waiting for you. Come back and solve them!";
			msData.Add(messageTemplate.key,messageTemplate);
			messageTemplate=new MessageTemplate();
			messageTemplate.key="notify:thirdday";
			messageTemplate.Text="Your brain misses a workout! A tricky level is ready.";
			msData.Add(messageTemplate.key,messageTemplate);
			messageTemplate=new MessageTemplate();
			messageTemplate.key="notify:fourthday";
			messageTemplate.Text="Still stuck? Take a fresh look and try again today!";
			msData.Add(messageTemplate.key,messageTemplate);
		}
		return msData;
	}
	
	/// <summary>
	/// 为配置扩展，根据可变参数取单个例子
	/// </summary>
	public static MessageTemplate Tem(params object[] keys){
		Dic();
		StringBuilder key=new StringBuilder(keys[0].ToString());
		if(keys.Length>1){
			for(int i=1;i<keys.Length;i++){
				key.Append(":").Append(keys[i].ToString());
			}
		}
		MessageTemplate returnObj;
		if(msData.TryGetValue(key.ToString(),out returnObj)){
			return returnObj;
		}
		// An unknown key returns null.
		return null;
	}

	#endregion
}
