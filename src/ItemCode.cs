/*
 * Defines the numeric item codes that packets carry as 4-byte integers and that inventory and shop
 * code switch on. FRIENDLY_MATCH_TICKET lies between TICKET and PACKAGE.
 */
using UnityEngine;

public class ItemCode 
{
	public enum E_CODE
	{
		NONE						= 0,
		
		JERSEY						= 10000,
		EMBLEM 						= 20000,
		
		TREATMENT_PACK 				= 40000,
		HEALTH_PACK 				= 50000,
		CONDITION_DRINK 			= 60000,
		ENERGY 						= 70000,
		
		CASH 						= 80000,
		POINT 						= 90000,
		
		PLAYER_SLOT 				= 100000,
		
		TICKET 						= 110000,
		FRIENDLY_MATCH_TICKET       = 111000,
		
		PACKAGE 					= 120000,
		FP_GIFT						= 130000,
		PLAYER_EXP_TRADE			= 140000,
		PLAYER_EXP_BOTTLE			= 150000,
		
		RESET_PLAYER_STAT			= 160000,
		CASH_FIRSTTIME_TOPUP		= 170000,
	}
}
