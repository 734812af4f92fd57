using UnityEngine;
using System;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon.Jewels;

public class DefineClass
{
	// indexes of ManagerCS.Asset_Datas named by the bundle they hold
	public enum Asset_Data_Index
	{
		GRAPHIC_TILE2,
	}

	public enum ProductType
	{
		Hero 	= 0,
		Pet 	= 1,
		Item 	= 2,
		Rune 	= 3,
		Jewel 	= 4,
	};

	/// <summary>
	/// Maps a 0-255 channel to Unity's 0-1 range, e.g. 255 gives 1.0 and 100 gives about 0.392.
	/// </summary>
	private const float coefficient = 1f / 255f;

	private static Dictionary<string, int> dbs;

	public static int BasicCharacterIdx 	= 228;
	public static int WorldMapStartIdx 		= 72;
	public static int ReviewStartIdx 		= 97;
	public static int DefaultServerNum 		= 6;
	public static int HeroGradeSix 			= 6;
	public static int AwakenGrade			= 7;
	public static int SuperAwakenGrade		= 8;
	public static int MaxGrade				= 8;
	public static int DifferentRule_TowerIdx = 9;

	public static Vector3 VECTOR_04 = Vector3.one * 0.4f;
	public static Vector3 VECTOR_05 = Vector3.one * 0.5f;
	public static Vector3 VECTOR_06 = Vector3.one * 0.6f;
	public static Vector3 VECTOR_065 = Vector3.one * 0.65f;
	public static Vector3 VECTOR_08 = Vector3.one * 0.8f;
	public static Vector3 VECTOR_08_Y06 = new Vector3( 0.8f, 0.6f, 0.8f );
	
	/// <summary>
	/// Grey of about 0.39 per channel, returned for equipment grades below 3.
	/// </summary>
	public static Color DEFAULT_BGCOLOR = getColor( 100, 100, 100, 255 );

	/// <summary>
	/// Grades below 5 share one brown-grey; any grade above 8 falls back to white.
	/// </summary>
	public static Color getHeroBackColor( int grade )
	{
		if( grade < 5 )
			return getColor( 122, 109, 103, 255 );
		else if( grade == 5 )
			return getColor( 255, 255, 255, 255 );
		else if( grade == 6 )
			return getColor( 255, 194, 86, 255 );
		else if( grade == 7 )
			return getColor( 148, 52, 54, 255 );
		else if( grade == 8 )
			return getColor( 100, 60, 200, 255 );
		else
			return Color.white;
	}
	
	/// <summary>
	/// Grades above 7 return white, the same as grade 5.
	/// </summary>
	public static Color getEquipBackColor( int grade )
	{
		if( grade < 3 )
			return DefineClass.DEFAULT_BGCOLOR;
		else if( grade == 3 )
			return getColor( 116, 197, 160, 255 );
		else if( grade == 4 )
			return getColor( 103, 191, 238, 255 );
		else if( grade == 5 )
			return getColor( 255, 255, 255, 255 );
		else if( grade == 6 )
			return getColor( 255, 255, 139, 255 );
		else if( grade == 7 )
			return getColor( 158, 69, 66, 255 );
		else
			return Color.white;
	}
	
	/// <summary>
	/// Jewels reuse the equipment grade colours.
	/// </summary>
	public static Color getJewelBackColor( int grade )
	{
		return getEquipBackColor( grade );
	}

	/// <summary>
	/// Only grade 5 has its own colour; grades above it return white.
	/// </summary>
	public static Color getPetBackColor( int grade )
	{
		if( grade < 5 )
			return getColor( 122, 109, 103, 255 );
		else if( grade == 5 )
			return getColor( 148, 52, 54, 255 );
		else
			return Color.white;
	}

	public static Color getTowerMonsterBackColor()
	{
		return getColor( 188, 163, 153, 255 );
	}

	/// <summary>
	/// Integer literals such as 122 bind to byte here because the constants fit; a value over 255
	/// would not compile.
	/// </summary>
	public static Color getColor( byte r, byte g, byte b, byte a = 255 )
	{
		return new Color( r * coefficient, g * coefficient, b * coefficient, a * coefficient );
	}

	/// <summary>
	/// Expects comma-separated hex parts, e.g. "FF,80,00" gives (1, 0.502, 0) with alpha 1. Fewer
	/// than three parts throws IndexOutOfRangeException, and non-hex text throws FormatException.
	/// </summary>
	public static Color getColor( string _colorCode )
	{
		string[] colorCode = _colorCode.Split( ',' );
		
		float r = Convert.ToInt32( colorCode[0], 16 );
		float g = Convert.ToInt32( colorCode[1], 16 );
		float b = Convert.ToInt32( colorCode[2], 16 );
		float a = (colorCode.Length > 3) ? Convert.ToInt32( colorCode[3], 16 ) : 255f;
		
		return new Color( r * coefficient, g * coefficient, b * coefficient, a * coefficient);
	}

	public static Color getJewelColor( JewelPrime _jewel )
	{
		// A null jewel is white, while a jewel of an unlisted type is black.
		if( _jewel == null ) {
			return Color.white;;
		}

		JewelType jewelType = TableManagerCS.instance.JewelTable.GetJewelType( _jewel.jidx );
		switch( jewelType )
		{
		case JewelType.AMETHYST: return getColor( 205, 30, 255, 255 );
		case JewelType.EMERALD: return getColor( 160, 255, 50, 255 );
		case JewelType.TOPAZ: return getColor( 255, 220, 0, 255 );
		default: return Color.black;
		}
	}

	/// <summary>
	/// 별 스프라이트 이름 얻어옴.
	/// </summary>
	public static string getStarSpriteName(ProductType _type, int grade)
	{
		string spriteName = string.Empty;
		// Rune grades at or above MaxRuneGrade are capped to the team_star_7 sprite. Unlisted
		// types return an empty string.
		switch(_type)
		{
		case ProductType.Hero:
		case ProductType.Item: 
		case ProductType.Jewel: spriteName = string.Format("team_star_{0}", grade); break;
		case ProductType.Pet: spriteName = string.Format("pet_star_{0}", grade); break;
		case ProductType.Rune: 
			if( grade >= ServerCommon.GameConstraints.MaxRuneGrade ) {
				spriteName = string.Format( "team_star_{0}", 7 ); 
			} else {
				spriteName = string.Format( "team_star_{0}", grade ); 
			}
			break;
		}
		return spriteName;
	}

	/// <summary>
	/// 각성 확인해서 올바른 별 이미지 불러옴.
	/// </summary>
	public static string GetTranscendenceStarCheck(ProductType _type,int maxlv,int grade)
	{				
		string spriteName = string.Empty;
		// A max level of 40 or more selects the awakened star sprites. Rune and Jewel get an empty
		// string.
		int trsndMinLevel = 40;

		switch(_type)
		{
		case ProductType.Hero:
				if(maxlv >= trsndMinLevel)
					spriteName = string.Format("wakeup_star_{0}",grade);
				else
					spriteName = string.Format("team_star_{0}",grade);
					break;
		case ProductType.Pet: 
				if(maxlv >= trsndMinLevel)
					spriteName = string.Format("wakeup_pet_star_{0}",grade);
				else
					spriteName = string.Format("pet_star_{0}",grade);
					break;
		case ProductType.Item: spriteName = string.Format("team_star_{0}",grade); break;
		}

		return spriteName;
	}

	public static bool GetStageClearRewardHeroRandomSelect( string name, ref string starGrade )
	{
		// For any other name this returns false and leaves starGrade unchanged.
		switch( name ) {
		case "6HeroDraw": starGrade = "team_star_6"; return true;
		case "5HeroDraw": starGrade = "team_star_5"; return true;
		default: return false;
		}
	}

	public static string GetPlayerBuffIconName( PlayerBuff _buffType )
	{
		switch( _buffType ) {
		case ServerCommon.DataTables.PlayerBuff.All: return "EXPPotion_Set";
		case ServerCommon.DataTables.PlayerBuff.HeroExpPotion: return "EXPPotion";
		case ServerCommon.DataTables.PlayerBuff.PlayerExpPotion: return "EXPPotion_User";
		default: return string.Empty;
		}
	}

	public static string GetPremiumPackageIconName( bool _premium, bool _monthly )
	{
		// Both flags give the combined icon; neither gives an empty string.
		if( _premium && _monthly ) {
			return "DiaRuby";
		} else if( _premium ) {
			return "Dia1";
		} else if( _monthly ) {
			return "Ruby1";
		} else {
			return string.Empty;
		}
	}
	
	public static void UITweener_ResetToBeginning( UITweener _tween )
	{
		_tween.tweenFactor = 0f;
		// Sampling at 0 writes the start values to the target now rather than at the tweener's
		// next update.
		_tween.Sample( 0, false );
	}
}
