/*
 * Picks the game's language from the device and keeps it in a static field that GetLanguage
 * returns. On Android it prefix-matches the locale string from TallenorCommonAndroid; elsewhere it
 * maps Unity's Application.systemLanguage. A language with no match leaves the field unchanged, so
 * it stays at default(TallenorLanguage) unless set before.
 */
using UnityEngine;

public class GameLanguageControl {
	static Game.TallenorLanguage mLanguage = default(Game.TallenorLanguage);// 语言key值

	//获取国际化语言key值
	public static  Game.TallenorLanguage GetLanguage(){
		return mLanguage;
	}

	//initialization Language
	public static  void InitLanguage(){
		if(Application.platform == RuntimePlatform.Android){
			string language = TallenorCommonAndroid.GetCurrentLanguage ();  //获取自己的语言
			// Checked before the traditional Chinese prefixes. Matching is by prefix only, so
			// zh_CN followed by any suffix still maps to simplified Chinese, while a bare zh
			// matches none of the branches.
			if(language.StartsWith ("zh_CN")){
				mLanguage =  Game.TallenorLanguage.ChineseSimplified;	//简体中文
			}else if(language.StartsWith("ja")){
				mLanguage =  Game.TallenorLanguage.Japanese;	//日语
			} else if (language.StartsWith ("ko")) {
				mLanguage =  Game.TallenorLanguage.Korean;	//韩语
			} else if (language.StartsWith ("zh_TW") || language.StartsWith ("zh_HK")) {
				mLanguage =  Game.TallenorLanguage.ChineseTraditional;	//繁体
			}else if(language.StartsWith("ru")){
				mLanguage =  Game.TallenorLanguage.Russia;	//俄语
			} else if (language.StartsWith ("fr")) {
				mLanguage =  Game.TallenorLanguage.French;	//法语
			}else if(language.StartsWith("it")){
				mLanguage =  Game.TallenorLanguage.Italien;	//意大利
			}else if(language.StartsWith("de")){
				mLanguage =  Game.TallenorLanguage.German;	//德语
			} else if (language.StartsWith ("es")) {
				mLanguage =  Game.TallenorLanguage.Spanish;	//西班牙
			} else if (language.StartsWith ("pt")) {
				mLanguage =  Game.TallenorLanguage.Portuguese;	//葡萄牙
			}
		}else{
			switch (Application.systemLanguage) {
			// Unity's Chinese value carries no script distinction here, so it is treated as
			// simplified.
			case SystemLanguage.Chinese:
				mLanguage =  Game.TallenorLanguage.ChineseSimplified;	//简体中文
				break;
			case SystemLanguage.Japanese:
				mLanguage =  Game.TallenorLanguage.Japanese;	//日语
				break;
			case SystemLanguage.Korean:
				mLanguage =  Game.TallenorLanguage.Korean;	//韩语
				break;
			case SystemLanguage.Russian:
				mLanguage =  Game.TallenorLanguage.Russia;	//俄语 
				break;
			case SystemLanguage.French:
				mLanguage =  Game.TallenorLanguage.French;	//法语
				break;
			case SystemLanguage.Italian:
				mLanguage =  Game.TallenorLanguage.Italien;	//意大利
				break;
			case SystemLanguage.German:
				mLanguage =  Game.TallenorLanguage.German;	//德语
				break;
			case SystemLanguage.Spanish:
				mLanguage =  Game.TallenorLanguage.Spanish;	//西班牙
				break;
			case SystemLanguage.Portuguese:
				mLanguage =  Game.TallenorLanguage.Portuguese;	//葡萄牙
				break;
			default:
				break;
			}
		}
	}
}
