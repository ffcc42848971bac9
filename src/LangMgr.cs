/*
 * Singleton that maps UI keys to Chinese or English display text. Its only instance is built by
 * the static field initializer, whose private constructor calls init to fill both dictionaries.
 * getWord then looks up the key in the Chinese table when isCn is set, or in the English one
 * otherwise, and returns the key itself when the selected table has no entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class LangMgr
{
	private static LangMgr _instance = new LangMgr();
	private Dictionary<string, string> cn = new Dictionary<string,string>();
	private Dictionary<string, string> eng = new Dictionary<string, string>();
	private bool isCn = true;
	private LangMgr(){ init(); }
	public static LangMgr Instance()
	{
		return _instance;
	}
	// Use this for initialization
	public void init()
	{
		// Dictionary.Add throws on a key that is already present, so calling init a second time on
		// the instance throws instead of refreshing the tables.
		cn.Add("score","得分");
		cn.Add("Loading...","加载中...");
		cn.Add("tap to jump","点击跳跃");
		cn.Add("completed challenge","完成挑战");
		cn.Add("best","最高分");
		cn.Add("new challenge","新的挑战");
		cn.Add("challenge","挑战");
		// "challenge " differs from "challenge" only by its trailing space, so it is a separate
		// key with its own lookup.
		cn.Add("challenge ","挑战");
		cn.Add("characters","人物");
		cn.Add("common","普通");
		cn.Add("progress","排行榜");
		cn.Add("powerups","道具提升");
		cn.Add("statistics","统计数据");

		//statistics
		cn.Add("best score:","最佳得分：");
		cn.Add("total score:","总得分：");
		cn.Add("average score:","平均分：");
		cn.Add("total currency:","总货币：");
		cn.Add("total jumps:","总跳数：");

		//道具
		cn.Add("rocket","火箭");
		cn.Add("boost longer","提升更长的时间");
		cn.Add("score multiplier","分数乘数");
		cn.Add("buy to unlock","购买解锁");
		cn.Add("balloon","气球");
		cn.Add("coin path","点击购买");
		cn.Add("fly furtuer","提升飞行距离");
		cn.Add("spawn frequency","提高出现几率");
		cn.Add("get more powerups","获得更多能量");

		// 送的程度
		cn.Add("rare","稀有");
		cn.Add("epic","史诗");

		//#######  英文 #############
		eng.Add("score", "score");
		// English entries map each key to identical text, so in English mode a hit and a miss both
		// return the key unchanged.
		eng.Add("tap to jump","tap to jump");
		eng.Add("completed challenge", "completed challenge"); 
		eng.Add("Loading...","Loading...");
		eng.Add("best", "best");
		eng.Add("new challenge","new challenge");
		eng.Add("challenge","challenge");
		eng.Add("characters","characters");
		eng.Add("common","common");
		eng.Add("progress","progress");
		eng.Add("powerups","powerups");
		eng.Add("statistics","statistics");

		//statistics
		eng.Add("best score:","best score:");
		eng.Add("total score:","total score:");
		eng.Add("average score:","average score:");
		eng.Add("total currency:","total currency:");
		eng.Add("total jumps:","total jumps:");

		//道具
		eng.Add("rocket","rocket");
		eng.Add("boost longer","boost longer");
		eng.Add("score multiplier","score multiplier");
		eng.Add("buy to unlock","buy to unlock");
		eng.Add("balloon","balloon");
		eng.Add("coin path","coin path");
		eng.Add("fly furtuer","fly furtuer");
		eng.Add("spawn frequency","spawn frequency");
		eng.Add("get more powerups","get more powerups");
		
		// 送的程度
		eng.Add("rare","rare");
		eng.Add("epic","epic");
	}

	//通过key 获取中文
	public string getWord(string key)
	{
		if (isCn)
		{
			if(cn.ContainsKey(key)) return cn[key];
		}
		else
		{
			if (eng.ContainsKey(key)) return eng[key];
		}
		// A key absent from the selected table comes back as given, e.g. getWord("start") returns
		// "start"; a null key throws inside ContainsKey before reaching here.
		return	key;
	}
}
