/*
 * Holds a fixed, in-memory table of 62 sound entries and reads from it. Each entry has a key of
 * the form "Common:<Name>", plus a name, delay, loop flag, volume and two more ID strings. The
 * table lives in the static msData and is filled once, on the first call to Dic. Lis and Tem both
 * call Dic before reading, so callers never see an empty table. Lis builds a colon-separated
 * prefix and returns every entry whose key begins with it, while Tem joins its arguments with
 * colons and looks up one exact key. Both return the same shared instances that sit in msData.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Each instance is one row of the table. Its fields are public and can be written by any caller,
/// and every lookup hands out the same object, so a change made through one lookup shows up in all
/// later ones.
/// </summary>
public class SoundTemplate
{
	/// <summary>
	/// This is the dictionary key and is unique across the table. In every entry it is "Common:"
	/// followed by Name. Lis and Tem treat the colon as the separator between segments, so a new
	/// key should use the same colon-joined form or the prefix and exact lookups will not find it.
	/// </summary>
	public string key;
	/// <summary>
	/// This is empty in most entries. In four entries (erase, sand, stonedoor, roller) it equals
	/// the entry's own key.
	/// </summary>
	public string MutexSoundID;
	/// <summary>
	/// This is an empty string in every entry of the table.
	/// </summary>
	public string MutexAndStopSoundID;
	/// <summary>
	/// This matches the text after "Common:" in each entry's key, for example "button" for
	/// "Common:button".
	/// </summary>
	public string Name;
	/// <summary>
	/// This is 0 in every entry.
	/// </summary>
	public float Delay;
	/// <summary>
	/// This is true for ten entries: BG, MC_run, scan, motor_run, water, MC_walk, sweep, shower,
	/// helicopter and hook_roll. It is false for the rest.
	/// </summary>
	public bool IsLoop;
	/// <summary>
	/// This is 1 for most entries. Four entries (BG, close, cat, lock) use 0.5, button2 uses 0.6
	/// and goldfly uses 0.3.
	/// </summary>
	public float Volume;

	#region 静态取全部key获取列表，map对象，单个key获取
	/// <summary>
	/// This is the single static store shared by all callers. It stays empty until Dic runs, and
	/// Dic hands out this same instance rather than a copy.
	/// </summary>
	protected static Dictionary<string ,SoundTemplate> msData = new Dictionary<string,SoundTemplate>();
	/// <summary>
	/// This guards the one-time fill in Dic. Once it is set, later calls return msData as it stands
	/// without adding anything.
	/// </summary>
	protected static bool msIsInit = false;

	/// <summary>
	/// 为配置扩展，根据key列获模糊取List
	/// </summary>
	public static List<SoundTemplate> Lis(params object[] keys){
		// This makes sure the table is filled before it is scanned, so Lis works even when it is
		// the first member called.
		Dic();
		// This starts empty so that the loop below builds the prefix. Calling Lis with no
		// arguments leaves it empty, and every key then passes StartsWith, so all entries come
		// back.
		string key = "";
		// Each argument is turned into text with ToString and followed by a colon. A null argument
		// makes ToString throw before any matching happens.
		foreach(object o in keys){
			// The trailing colon closes each segment. Lis("Common","button") gives
			// "Common:button:", which matches only whole segments rather than any key that merely
			// begins with the same letters.
			key+=o.ToString()+":";
		}
		// A new list is built on every call, but it holds references to the shared entries, not
		// copies of them.
		List<SoundTemplate> list=new List<SoundTemplate>();
		// The whole dictionary is scanned, so the cost grows with the table size. The order of
		// results follows the dictionary's enumeration, not any sort.
		foreach(KeyValuePair<string,SoundTemplate> kv in msData){
			// A colon is appended to the stored key so that both sides end on a separator. Tracing
			// two keys against the prefix "Common:button:": "Common:button:" passes, but
			// "Common:button2:" fails at the '2'. The prefix "Common:" matches all 62 entries.
			if((kv.Key+":").StartsWith(key)){
				list.Add(kv.Value);
			}
		}

		// When nothing matches, the result is an empty list, never null.
		return list;
	}
	
	/// <summary>
	/// This lazily fills and returns the live table. Callers that add to or remove from the
	/// returned dictionary change what Lis and Tem see from then on.
	/// </summary>
	public static Dictionary<string ,SoundTemplate> Dic()
	{
		// Only the first call runs the fill. Every later call skips straight to the return.
		if(!msIsInit){
			// The flag is set before the entries are added, so once this line has run, Dic will
			// not refill the table on a later call.
			msIsInit=true;
			// One variable is reused for every entry. Each block creates a fresh object before
			// assigning it, so entries never share an instance.
			SoundTemplate soundTemplate;
			// Every block sets the same seven fields in the same order and then adds the object
			// under its own key.
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:button";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="button";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			// Dictionary.Add throws ArgumentException on a duplicate key. A new block that repeats
			// an existing key would fail the first call to Dic partway through the fill.
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:BG";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="BG";
			soundTemplate.Delay=0f;
			// This is the first of the ten looping entries. It is also one of the few that are not
			// at full volume, at 0.5.
			soundTemplate.IsLoop=true;
			soundTemplate.Volume=0.5f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:win";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="win";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:fail";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="fail";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:close";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="close";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			// This is the second entry at 0.5 volume.
			soundTemplate.Volume=0.5f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:girlcry";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="girlcry";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:vomit";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="vomit";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:scream";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="scream";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:MC_run";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="MC_run";
			soundTemplate.Delay=0f;
			// This entry loops, unlike most of the others.
			soundTemplate.IsLoop=true;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:MC_surprise";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="MC_surprise";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:exclamation";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="exclamation";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:gun";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="gun";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:MC_think";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="MC_think";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:pen";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="pen";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:glasses";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="glasses";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:scan";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="scan";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=true;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:scan2";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="scan2";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:correct";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="correct";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:motor_on";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="motor_on";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:motor_run";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="motor_run";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=true;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:jeep";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="jeep";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:erase";
			// This is the first entry whose MutexSoundID is set, and it is set to the entry's own
			// key, "Common:erase".
			soundTemplate.MutexSoundID="Common:erase";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="erase";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:friction";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="friction";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:MC_yeah";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="MC_yeah";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:crash";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="crash";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:pan";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="pan";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:cat";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="cat";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			// This is the third entry at 0.5 volume.
			soundTemplate.Volume=0.5f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:drop";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="drop";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:grounddoor";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="grounddoor";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:MC_scream";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="MC_scream";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:dropin";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="dropin";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:swim";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="swim";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:water";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="water";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=true;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:door";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="door";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:electric";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="electric";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:dogbite";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="dogbite";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:gold";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="gold";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:lock";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="lock";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			// This is the fourth and last entry at 0.5 volume.
			soundTemplate.Volume=0.5f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:projection";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="projection";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:MC_walk";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="MC_walk";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=true;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:button2";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="button2";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			// This is the only entry at 0.6 volume.
			soundTemplate.Volume=0.6f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:sweep";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="sweep";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=true;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:clock";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="clock";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:wooddoor";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="wooddoor";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:shower";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="shower";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=true;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:smile";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="smile";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:Fatcrash";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="Fatcrash";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:soul";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="soul";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:falldown";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="falldown";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:helicopter";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="helicopter";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=true;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:sand";
			// Here MutexSoundID again equals the entry's own key, "Common:sand".
			soundTemplate.MutexSoundID="Common:sand";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="sand";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:torch";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="torch";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:fire";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="fire";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:stonedoor";
			// MutexSoundID equals the entry's own key, "Common:stonedoor".
			soundTemplate.MutexSoundID="Common:stonedoor";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="stonedoor";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:knife";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="knife";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:boom";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="boom";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:pad";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="pad";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:roller";
			// This is the last of the four entries whose MutexSoundID equals its own key, here
			// "Common:roller".
			soundTemplate.MutexSoundID="Common:roller";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="roller";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:hook_roll";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="hook_roll";
			soundTemplate.Delay=0f;
			// This is the last looping entry in the table.
			soundTemplate.IsLoop=true;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:hook_knock";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="hook_knock";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:love";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="love";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			soundTemplate.Volume=1f;
			msData.Add(soundTemplate.key,soundTemplate);
			soundTemplate=new SoundTemplate();
			soundTemplate.key="Common:goldfly";
			soundTemplate.MutexSoundID="";
			soundTemplate.MutexAndStopSoundID="";
			soundTemplate.Name="goldfly";
			soundTemplate.Delay=0f;
			soundTemplate.IsLoop=false;
			// This is the lowest volume in the table, at 0.3.
			soundTemplate.Volume=0.3f;
			// This is the last entry added, bringing the count to 62.
			msData.Add(soundTemplate.key,soundTemplate);
		}
		// The same dictionary instance is returned on every call, whether or not this call filled
		// it.
		return msData;
	}
	
	/// <summary>
	/// 为配置扩展，根据可变参数取单个例子
	/// </summary>
	public static SoundTemplate Tem(params object[] keys){
		// This fills the table on first use, so an exact lookup works without an earlier call to
		// Dic.
		Dic();
		// The first argument is read without a length check. Calling Tem() with no arguments
		// throws IndexOutOfRangeException here, and a null first argument throws on ToString.
		StringBuilder key=new StringBuilder(keys[0].ToString());
		// The remaining arguments are appended with a colon before each, so Tem("Common","button")
		// builds "Common:button". A single argument is used as it stands, so Tem("Common:button")
		// finds the same entry.
		if(keys.Length>1){
			for(int i=1;i<keys.Length;i++){
				key.Append(":").Append(keys[i].ToString());
			}
		}
		SoundTemplate returnObj;
		// TryGetValue needs an exact, case-sensitive match of the whole key. Unlike Lis, no
		// trailing colon is added and no prefix matching happens.
		if(msData.TryGetValue(key.ToString(),out returnObj)){
			// The shared entry itself is returned, so changes made to it through this reference
			// affect every later lookup.
			return returnObj;
		}

		// An unknown key returns null rather than throwing, so callers must check the result
		// before using it.
		return null;
	}

	#endregion
}
