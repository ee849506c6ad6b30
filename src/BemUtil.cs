/*
 * Static helpers that map VIP level numbers to titles, star sprites and the next level, map game
 * codes to display names, format money with dot grouping and K/M/B abbreviations, choose the blind
 * list for the player's balance, rotate and Base64-encode a password, and cut circular textures.
 * The VIP helpers share one level ladder. The blind and disabled-game helpers read the global
 * BemContext singleton and the StaticData tables, so their results follow that shared state.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;
using System;
using System.Text;

public class BemUtil
{
	/// <summary>
	/// Numeric order is not rank order: GetNextVipLevel climbs 0, 3, 2, 1, 4, 5, 6, so Silver is 3
	/// and Diamond is 1.
	/// </summary>
	private const int VIP_JEWEL_RED = 6;
	private const int VIP_RUBY = 5;
	private const int VIP_BLACK_DIAMOND = 4;
	private const int VIP_DIAMOND = 1;
	private const int VIP_GOLD = 2;
	private const int VIP_SILVER = 3;
	private const int VIP_NORMAL = 0;

	public static void LoadImage(Texture2D texture, string image)
		{ }

	/// <summary>
	/// Level 0 hides goVip; any other level shows it and sets the Vip child's sprite to "vip_" plus
	/// the level, so 4 gives vip_4. The Vip child must exist, because Find's result is dereferenced
	/// before the level is checked.
	/// </summary>
	public static void SetVip(GameObject goVip, int god)
	{
		if(goVip == null)
			return;
		GameObject vip = goVip.transform.Find("Vip").gameObject;
		Debug.Log("------set vip ="+god);
		if(god == VIP_NORMAL)
		{
			goVip.SetActive(false);
		}else
		{
			goVip.SetActive(true);
			vip.GetComponent<UISprite>().spriteName = "vip_"+god;
		}
	}
	
	public static string GetVipTittleFromLevel(int vipLevel)
	{
		string strReturn = "Người chơi phổ thông";
		
		switch (vipLevel) {
		case VIP_SILVER:
			strReturn = "Vip Bạc";
			break;
		case VIP_GOLD:
			strReturn = "Vip Vàng";
			break;
		case VIP_DIAMOND:
			strReturn = "Vip Kim cương";
			break;
		case VIP_BLACK_DIAMOND:
			strReturn = "Vip Kim cương đen";
			break;
		case VIP_RUBY:
			strReturn = "Vip Ruby";
			break;
		case VIP_JEWEL_RED:
			strReturn = "Vip Hồng ngọc";
			break;
		default:
			strReturn = "Người chơi phổ thông";
			break;
		}
		return strReturn;
	}

	public static string GetDeviceId()
	{
		string strRandom = System.Guid.NewGuid().ToString();
		string deviceId = SystemInfo.deviceUniqueIdentifier;
		
		Debug.Log ("*************DeviceId = " + strRandom + "   " + deviceId);
		return deviceId;
	}
	
	/// <summary>
	/// Level 0 yields an empty name, and unknown levels keep the initial star3.
	/// </summary>
	public static string GetVipImageNameFromLevel(int vipLevel)
	{
		string strName = "star3";
		switch (vipLevel) {
		case VIP_NORMAL:
			strName = string.Empty;
			break;
		case VIP_SILVER:
			strName = "star1";
			break;
		case VIP_GOLD:
			strName = "star2";
			break;
		case VIP_DIAMOND:
			strName = "star3";
			break;
		case VIP_BLACK_DIAMOND:
			strName = "star4";
			break;
		case VIP_RUBY:
			strName = "star5";
			break;
		case VIP_JEWEL_RED:
			strName = "star6";
			break;
		default:
			break;
		}
		return strName;
	}
	
	/// <summary>
	/// The top level 6 maps to itself, and unknown input yields 3, the same as level 0.
	/// </summary>
	public static int GetNextVipLevel(int vipLevel)
	{
		int nextLevel = 3;
		switch (vipLevel)
		{
		case VIP_NORMAL:
			nextLevel = VIP_SILVER;
			break;
		case VIP_SILVER:
			nextLevel = VIP_GOLD;
			break;
		case VIP_GOLD:
			nextLevel = VIP_DIAMOND;
			break;
		case VIP_DIAMOND:
			nextLevel = VIP_BLACK_DIAMOND;
			break;
		case VIP_BLACK_DIAMOND:
			nextLevel = VIP_RUBY;
			break;
		case VIP_RUBY:
			nextLevel = VIP_JEWEL_RED;
			break;
		case VIP_JEWEL_RED:
			nextLevel = VIP_JEWEL_RED;
			break;
		default:
			break;
		}
		return nextLevel;
	}
	
	
	/// <summary>
	/// For every known level this equals GetVipImageNameFromLevel(GetNextVipLevel(level)), so level
	/// 6 stays star6; unknown input gives star0.
	/// </summary>
	public static string GetNextVipImageNameFromLevel(int vipLevel)
	{
		string strName = "star0";
		switch (vipLevel) {
		case VIP_NORMAL:
			strName = "star1";
			break;
		case VIP_SILVER:
			strName = "star2";
			break;
		case VIP_GOLD:
			strName = "star3";
			break;
		case VIP_DIAMOND:
			strName = "star4";
			break;
		case VIP_BLACK_DIAMOND:
			strName = "star5";
			break;
		case VIP_RUBY:
			strName = "star6";
			break;
		case VIP_JEWEL_RED:
			strName = "star6";
			break;
		default:
			break;
		}
		return strName;
	}
	
	
	/// <summary>
	/// Each value gets a trailing separator: [1, 2] gives "1, 2, " and an empty list gives an empty
	/// string.
	/// </summary>
	public static string StretchListInt(List<int> lstInt)
	{
		string strResult = string.Empty;
		foreach(int i in lstInt)
		{
			strResult += (i + ", ");
		}
		return strResult;
	}
	
	/// <summary>
	/// This is a case-sensitive substring test, so "vipphom" counts as VIP; a null code means not
	/// VIP.
	/// </summary>
	public static bool IsPlayingVip ()
	{
		if(BemContext.GetInstance ().mInfo.currentGameCode == null)
			return false;
		if (BemContext.GetInstance ().mInfo.currentGameCode.Contains ("vip"))
		{
			return true;		
		}
		return false;
	}
	
	/// <summary>
	/// With no table loaded, this returns a fixed default list. Otherwise it returns the blinds of
	/// the first bracket that fits the current balance, or null if none fits.
	/// </summary>
	public static List<long> GetListBlind()
	{
		List<long> result = null;
		if (IsPlayingVip ()){
			result = StaticData.lstblindvip;
		} else {
			result = StaticData.lstblind;
		}
		if(result == null)
		{
			List<long> array = new List<long>{
				500,
				2000,
				5000,
				10000,
				30000,
				50000,
				100000,
				150000,
				200000
			};
			
			return  array;
		}
		
		
		// The flat table splits on -1 into groups laid out as min, max, blinds. A -1 after a
		// single value instead inserts a -2 catch-all marker and the group continues. A final
		// group without a closing -1 is dropped. For example, [0, 9999, 500, -1, 7, -1, 5000, -1]
		// gives [0, 9999, 500] and [7, -2, 5000].
		List<List<long>> listRange =  new List<List<long>>() ;
		List<long> anElement = new List<long>() ;
		
		
		
		for(int i=0 ;i < result.Count ; )
		{
			if(result[i] != (-1))
			{
				
				anElement.Add(result[i]);
				i++;
				
			}
			else if(anElement.Count == 1)
			{
				
				anElement.Add(-2);
				i++;
				
			}
			else
			{
				
				listRange.Add(anElement);
				anElement = new List<long>();
				i++;
				
			}
			
		}
		
		List<long> rs = null;
		// Groups are tried in order and the first fit wins: a -2 group fits any balance, and the
		// others need min <= GetBalance() <= max. With the example above, a balance of 500 gets
		// [500] and 20000 gets [5000]. An empty group, from a leading or doubled -1, makes the
		// index 1 read throw.
		for(int i=0 ; i < listRange.Count ; i++)
		{
			if(listRange[i][1] == -2)
			{
				rs = new List<long> ();
				
				for(int j = 2 ; j < listRange[i].Count ; j++ )
					rs.Add(listRange[i][j]);
				
				return rs;
			}
			else
			{
				if(
					(BemContext.GetInstance().mInfo.GetBalance()>=listRange[i][0])
					&&(BemContext.GetInstance().mInfo.GetBalance()<=listRange[i][1])
					)
				{
					
					rs = new List<long> ();
					
					for(int j = 2 ; j < listRange[i].Count ; j++ )
						rs.Add(listRange[i][j]);
					
					return rs;
					
				}
			}
			
			
			
		}
		
		return rs;
		
	}

	
	public  static List<long> GetBlindFixedValue(long myBalance)
	{
		return GetListBlind();
	}
	

	/// <summary>
	/// -1234567 gives "-1.234.567"; Math.Abs throws OverflowException for long.MinValue.
	/// </summary>
	public static string FormatCurrency(long value){
		string prefix = value >= 0 ? string.Empty : "-";
		return prefix + FormatCurrency(System.Math.Abs(value) + string.Empty);
	}

	/// <summary>
	/// The scan runs from the right, cutting a piece every three characters and at index 0:
	/// "1234567" yields "567", "234", then "1", joined as "1.234.567". Characters are not checked
	/// to be digits, and empty input returns empty.
	/// </summary>
	public static string FormatCurrency(string input){
		string result = string.Empty;   
		int startPos = 0;
		for (int i = input.Length - 1 ; i >= 0; i--) {
			startPos ++;
			if(startPos == 3 || i == 0){			
				string temp = input.Substring (i, startPos);
				if(result == string.Empty){
					result = temp;
				} else {
					result = string.Format("{0}.{1}", temp, result);
				}              
				startPos = 0;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// This puts a point before the last two characters, so "1234" becomes "12.34"; input shorter
	/// than two characters makes Substring throw.
	/// </summary>
	public static string FormatCurrencyForBillion(string input)
	{
		string result = input.Substring(0,input.Length-2) + "." +  input.Substring(input.Length-2, 2);
		return result;
	}	

	/// <summary>
	/// At or above minRoundUp, the absolute value is truncated by digit count. Ten or more digits
	/// drop seven and show two decimals with B, seven to nine digits drop six with M, and four to
	/// six digits drop three with K. Below the threshold, or with three digits or fewer, the value
	/// is grouped in full.
	/// </summary>
	public static string FormatCurrencyAndRoundUp(long value, long minRoundUp)
	{
		string prefix = string.Empty;
		string subffix = string.Empty;
		
		if(value < 0)
		{
			prefix = "-";
		}
		
		value = System.Math.Abs(value);
		
		string str = string.Empty;
		
		if(value >= minRoundUp)
		{
			str = value.ToString();
			int lenSubffix = str.Length;
			// 12345678901 keeps "1234" and prints "12.34 B". This early return skips dot grouping,
			// so larger values print like "1234.56 B".
			if(lenSubffix > 9)
			{
				str = str.Substring(0, lenSubffix-7);
				
				subffix =  " B";			
				return string.Format("{0}{1}{2}", prefix, FormatCurrencyForBillion(str), subffix);
				
			}
			else if(lenSubffix > 6)
			{
				str = str.Substring(0, lenSubffix-6);
				subffix =  " M";			
			}
			else if(lenSubffix > 3)
			{
				str = str.Substring(0, lenSubffix-3);
				subffix =  " K";			
			}
		}
		else
		{
			str = value.ToString();
			subffix = string.Empty;
		}
		
		return string.Format("{0}{1}{2}", prefix, FormatCurrency(str), subffix);
	}

	/// <summary>
	/// With this threshold, 99999999 prints as "99.999.999", 123456789 as "123 M", and ten-digit
	/// values use B; the K branch is never reached.
	/// </summary>
	public static string FormatCurrencyAndRoundUp(long value)
	{
		return FormatCurrencyAndRoundUp(value, 100000000);
	}
	
	/// <summary>
	/// In C#'s default unchecked context, values outside the int range wrap rather than throw.
	/// </summary>
	public static List<int > ConvertListLongToInt(List<long> lstInput)
	{
		List<int> lstResult = new List<int>();
		foreach(long l in lstInput)
		{
			lstResult.Add((int)l);
		}
		return lstResult; 
	}
	
	public static List<long> ConvertListIntToLong(List<int> lstInput)
	{
		List<long> lstResult = new List<long>();
		foreach(long l in lstInput)
		{
			lstResult.Add(l);
		}
		return lstResult; 
	}
	
	/// <summary>
	/// Matches are exact, case-sensitive and tried top to bottom. Each vip-prefixed code shares its
	/// plain code's title, and null or unmatched codes give "Unknown game".
	/// </summary>
	public static string GetGameTitleFromCode(string gameCode)
	{
		if (gameCode == "bacay") {
			return "BA CÂY THƯỜNG";
		} else if (gameCode == "phom") {
			return "PHỎM";
		} else if (gameCode == "tienlenmb") {
			return "Tiến lên miền Bắc";
		} else if (gameCode == "tienlenmn") {
			return "TLMN";
		} else if (gameCode == "tienlenmnnhatantat") {
			return "TLMN NHẤT ĂN TẤT";
		} else if(gameCode == "solotienlenmn") {
			return "TLMN SOLO";
		} else if (gameCode == "tienlenmndc") {
			return "TLMN ĐẾM LÁ";
		} else if (gameCode == "lieng") {
			return "LIÊNG";
		} else if (gameCode == "lieng9p") {
			return "LIÊNG 9 NGƯỜI";
		} else if (gameCode == "bing") {
			return "MẬU BINH";
		} else if (gameCode == "sam") {
			return "XÂM";
		} else if(gameCode == "bacaychuong") {
			return "BA CÂY CHƯƠNG";
		} else if(gameCode == "solotienlenmndc") {
			return "TLMN ĐẾM LÁ SOLO";
		} else if(gameCode == "sololieng") {
			return "LIÊNG SOLO";
		} else if(gameCode == "solophom") {
			return "PHỎM SOLO";
		} else if(gameCode == "solosam") {
			return "XÂM SOLO";
		} else if(gameCode == "poker") {
			return "POKER";
		} else if(gameCode == "xocdia") {
			return "XÓC ĐĨA";
		} else if(gameCode == "xito") {
				return "XÌ TỐ";
		} else if(gameCode == "baucua") {
				return "BẦU CUA";
		} else if (gameCode == "vipbacay") {
			return "BA CÂY THƯỜNG";
		} else if (gameCode == "vipphom") {
			return "PHỎM";
		} else if (gameCode == "tienlenmb") {
			return "Tiến lên miền Bắc";
		} else if (gameCode == "viptienlenmn") {
			return "TLMN";
		} else if (gameCode == "tienlenmnnhatantat") {
			return "TLMN NHẤT ĂN TẤT";
		} else if(gameCode == "solotienlenmn") {
			return "TLMN SOLO";
		} else if (gameCode == "viptienlenmndc") {
			return "TLMN ĐẾM LÁ";
		} else if (gameCode == "viplieng") {
			return "LIÊNG";
		} else if (gameCode == "viplieng9p") {
			return "LIÊNG 9 NGƯỜI";
		} else if (gameCode == "vipbing") {
			return "MẬU BINH";
		} else if (gameCode == "vipsam") {
			return "XÂM";
		} else if(gameCode == "vipbacaychuong") {
			return "BA CÂY CHƯƠNG";
		} else if(gameCode == "solotienlenmndc") {
			return "TLMN ĐẾM LÁ SOLO";
		} else if(gameCode == "sololieng") {
			return "LIÊNG SOLO";
		} else if(gameCode == "solophom") {
			return "PHỎM SOLO";
		} else if(gameCode == "solosam") {
			return "XÂM SOLO";
		} else if(gameCode == "vippoker") {
			return "POKER";
		} else if(gameCode == "vipxocdia") {
			return "XÓC ĐĨA";
		} else if(gameCode == "vipxito") {
			return "XÌ TỐ";
		} else if(gameCode == "vipbaucua") {
			return "BẦU CUA";
		}
		
		return "Unknown game";
	}
	
	/// <summary>
	/// This uses the same codes and matching as GetGameTitleFromCode, but returns shorter names.
	/// </summary>
	public static string GetShortGameTitleFromCode(string gameCode)
	{
		if (gameCode == "bacay") {
			return "Ba cây";
		} else if (gameCode == "phom") {
			return "Phỏm";
		} else if (gameCode == "tienlenmb") {
			return "TLMB";
		} else if (gameCode == "tienlenmn") {
			return "TLMN";
		} else if (gameCode == "tienlenmnnhatantat") {
			return "TLMN Nhất ăn tất";
		} else if(gameCode == "solotienlenmn") {
			return "TLMN Solo";
		} else if (gameCode == "tienlenmndc") {
			return "TLMN DL";
		} else if (gameCode == "lieng") {
			return "Liêng";
		} else if (gameCode == "lieng9p") {
			return "Liêng 9 người";
		} else if (gameCode == "bing") {
			return "Mậu binh";
		} else if (gameCode == "sam") {
			return "Xâm";
		} else if(gameCode == "bacaychuong") {
			return "Ba cây chương";
		} else if(gameCode == "solotienlenmndc") {
			return "TLMN DL Solo";
		} else if(gameCode == "sololieng") {
			return "Liêng Solo";
		} else if(gameCode == "solophom") {
			return "Phỏm Solo";
		} else if(gameCode == "solosam") {
			return "Xâm Solo";
		} else if(gameCode == "poker") {
			return "Poker";
		} else if(gameCode == "xito") {
			return "Xì tố";
		} else if(gameCode == "xocdia") {
			return "Xóc đĩa";
		} else if(gameCode == "baucua") {
			return "Bầu cua";
		} else if (gameCode == "vipbacay") {
			return "Ba cây";
		} else if (gameCode == "vipphom") {
			return "Phỏm";
		} else if (gameCode == "tienlenmb") {
			return "TLMB";
		} else if (gameCode == "viptienlenmn") {
			return "TLMN";
		} else if (gameCode == "tienlenmnnhatantat") {
			return "TLMN Nhất ăn tất";
		} else if(gameCode == "solotienlenmn") {
			return "TLMN Solo";
		} else if (gameCode == "viptienlenmndc") {
			return "TLMN DL";
		} else if (gameCode == "viplieng") {
			return "Liêng";
		} else if (gameCode == "viplieng9p") {
			return "Liêng 9 người";
		} else if (gameCode == "vipbing") {
			return "Mậu binh";
		} else if (gameCode == "vipsam") {
			return "Xâm";
		} else if(gameCode == "vipbacaychuong") {
			return "Ba cây chương";
		} else if(gameCode == "solotienlenmndc") {
			return "TLMN DL Solo";
		} else if(gameCode == "sololieng") {
			return "Liêng Solo";
		} else if(gameCode == "solophom") {
			return "Phỏm Solo";
		} else if(gameCode == "solosam") {
			return "Xâm Solo";
		} else if(gameCode == "vippoker") {
			return "Poker";
		} else if(gameCode == "vipxito") {
			return "Xì tố";
		} else if(gameCode == "vipxocdia") {
			return "Xóc đĩa";
		} else if(gameCode == "vipbaucua") {
			return "Bầu cua";
		}
		
		return "Unknown game";
	}

	/// <summary>
	/// The rotation is seedCode's first decimal digit, so 4821 gives 4. The password is rotated,
	/// its UTF-8 bytes are Base64-encoded, and the result is rotated again. A negative seedCode
	/// starts with '-', so int.Parse throws FormatException.
	/// </summary>
	public static string EncryptNew(string password, int seedCode)
	{
		string seed = seedCode + string.Empty;
		int trans = int.Parse(seed[0] +string.Empty);
		string result = password;		
		result = TransBase64String(result, trans);
		result = Base64Encode(result);
		result = TransBase64String(result, trans);		
		
		return result;
	}
	
	/// <summary>
	/// This rotates all but the last two characters right by trans, with character i moving to (i +
	/// trans) mod q: "abcdef" with trans 1 gives "dabcef". Strings of length up to 2, and of length
	/// exactly 4, come back unchanged.
	/// </summary>
	public static string TransBase64String(string input, int trans)
	{
		string str = input;
		
		if(input.Length > 2 && input.Length != 4)
		{
			int q = input.Length-2;
			char[] arr = new char[q];
			for(int i=0; i< q;i++)
			{
				char chartemp = str[i];
				int z = (i+trans)%q;
				if(z < 0)
					z += q;
				arr[z]= chartemp;
			}
			str = new string(arr) +  input.Substring(q);
		}
		return str;
	}

	public static string Base64Encode(string plainText) {
		var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
		return System.Convert.ToBase64String(plainTextBytes);
	}
	
	/// <summary>
	/// Source pixels inside the circle of radius r around column cx and row cy are copied into a
	/// new w-by-h texture, and the rest are cleared. Index k maps to row k / w and column k % w (w
	/// = 4, k = 6 gives row 1, column 2) and reads colors[k]. The source therefore needs at least
	/// h*w pixels, and rows align only when its width is w.
	/// </summary>
	public static Texture2D CalculateTexture(int h, int w, float r, float cx, float cy, Texture2D sourceTex)
	{
		Color[] colors = sourceTex.GetPixels(0,0, sourceTex.width, sourceTex.height);
		Texture2D targetTex = new Texture2D(w, h);
		for(int gridCoorder = 0; gridCoorder < h*w; gridCoorder++)
		{
			//convert to x and y coordinate
			int x = Mathf.FloorToInt(gridCoorder / w);
			int y = Mathf.FloorToInt(gridCoorder - x * w);
			
			if(r * r >= ((y - cx) * (y - cx) + (x - cy) * (x - cy)))
			{	
				//inside circle
				targetTex.SetPixel(y, x, colors[gridCoorder]);				
			}		
			else
			{
				//outside circle
				targetTex.SetPixel(y, x, Color.clear);
			}			
		}
		
		targetTex.Apply();
		return targetTex;
	}

	/// <summary>
	/// This cuts the bottom-left square of side min(width, height) into a circle of radius size/2
	/// about its center and clears outside pixels; a null source returns null.
	/// </summary>
	public static Texture2D CalculateRoundTexture(Texture2D sourceTex)
	{
		if(sourceTex == null)
			return null;

		int w = sourceTex.width;
		int h = sourceTex.height;
		int size = w;
		if(size > h)
			size = h;
		int r = size/2;
		
		Texture2D targetTex = new Texture2D(size, size, TextureFormat.ARGB32, false);
		float rR = r * r;
		float wD = size / 2;
		float hD = size / 2;
		float lineWidth1 = 2;
		float lineWidth2 = 3;
		float lineWidth3 = 4;		
		float distance = 0f;
		// These are the squared bounds of the softened edge ring. For size 100 they are 2304, 2209
		// and 2116, so squared distance 2400 gets alpha 0.8, 2250 gets 0.85, 2150 gets 0.9, and
		// nearer pixels keep the source alpha.
		float rLessW1 = (r - lineWidth1) * (r - lineWidth1);
		float rLessW2 = (r - lineWidth2) * (r - lineWidth2);
		float rLessW3 = (r - lineWidth3) * (r - lineWidth3);
		for(int x = 0; x < size; x++)
		{
			for(int y = 0; y < size; y++)
			{				
				distance = ((x - wD) * (x - wD) + (y - hD) * (y - hD));
								
				if(rR >= distance)
				{
					Color color = sourceTex.GetPixel(x,y);
					if(distance > rLessW1)
					{
						color.a = 0.8f;
					}
					else if(distance > rLessW2)
					{
						color.a = 0.85f;
					}
					else if(distance > rLessW3)
					{
						color.a = 0.9f;
					}
					targetTex.SetPixel(x, y, color);			
				}		
				else
				{
					targetTex.SetPixel(x, y, Color.clear);
				}			
			}			
		}		
		
		targetTex.Apply();
		return targetTex;
	}


	/// <summary>
	/// This is a linear Equals search of BemContext's lstDisableGame; a null list means nothing is
	/// disabled.
	/// </summary>
	public static bool DisableGame(string game)
	{
		if(BemContext.GetInstance().lstDisableGame==null) return false;
		for(int i=0; i< BemContext.GetInstance().lstDisableGame.Count;i++)
			if(BemContext.GetInstance().lstDisableGame[i].Equals(game))
				return true;
		
		return false;
	}

	/// <summary>
	/// Names over 10 characters keep the first 10 plus "...", so 12 characters become 13; a null
	/// name throws.
	/// </summary>
	public static string FormatUsername(string username)
	{
		if(username.Length > 10){
			return username.Substring(0,10) + "...";
		}
		return username;
	}

	/// <summary>
	/// A name needs at least five characters, an "fb" prefix and an ASCII digit as the third
	/// character: "fb12345" passes, while "fbabc12" and "fb1" fail.
	/// </summary>
	public static bool IsFacebookUser(string username)
	{
		if(username.Length < 5){
			return false;
		}

		if(!username.StartsWith("fb")){
			return false;
		}
		
		char[] arrCheck = username.ToCharArray();
		char[] arrNumber = "0123456789".ToCharArray();
		char a = arrCheck[2];
		for(int i = 0; i < arrNumber.Length; i++)
		{
			if(a.Equals(arrNumber[i]))
				return true;
		}
		
		return false;
	}
}
