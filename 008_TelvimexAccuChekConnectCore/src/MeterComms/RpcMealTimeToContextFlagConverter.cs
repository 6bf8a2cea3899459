/*
 * Maps each RpcMealTimeId value to the ContextFlag of the same meaning, with one case per
 * identifier, and throws for any value it does not list.
 */
using System;

using static Telvimex.AccuChekConnect.Core.DomainModel.MeterReading;
using Telvimex.BLELib.Profile.Core;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
	/// <summary>
	/// Convert between RpcMealTime and ContextFlag models
	/// </summary>
	public static class RpcMealTimeToContextFlagConverter
	{
		/// <summary>
		/// Convert an RpcMealTime flag to a ContextFlag
		/// </summary>
		/// <param name="mealTimeFlag">mealTimeFlag</param>
		/// <returns>contextFlag</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		///  If there is a value in mealTimeFlag
		///  which is not defined in RpcMealTime
		/// </exception>
		public static ContextFlag Convert(RpcMealTimeId mealTimeFlag)
		{
			// The mapping is one to one by name, so a value added to RpcMealTimeId needs its own
			// case here or converting it will throw.
			switch (mealTimeFlag)
			{
				// An unspecified meal time maps to None instead of throwing, so readings without a
				// meal time still convert.
				case RpcMealTimeId.RPC_MEAL_TIME_ID_UNSPECIFIED:
					return ContextFlag.None;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_BEFORE_MEAL:
					return ContextFlag.BeforeMeal;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_AFTER_MEAL:
					return ContextFlag.AfterMeal;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_BEDTIME:
					return ContextFlag.Bedtime;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_FASTING:
					return ContextFlag.Fasting;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_OTHER:
					return ContextFlag.Other;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_BEFORE_BREAKFAST:
					return ContextFlag.BeforeBreakfast;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_BEFORE_LUNCH:
					return ContextFlag.BeforeLunch;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_BEFORE_DINNER:
					return ContextFlag.BeforeDinner;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_BEFORE_SNACK:
					return ContextFlag.BeforeSnack;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_AFTER_BREAKFAST:
					return ContextFlag.AfterBreakfast;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_AFTER_LUNCH:
					return ContextFlag.AfterLunch;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_AFTER_DINNER:
					return ContextFlag.AfterDinner;
				case RpcMealTimeId.RPC_MEAL_TIME_ID_AFTER_SNACK:
					return ContextFlag.AfterSnack;
				// Any other value, such as an integer cast to the enum that matches no case, lands
				// here and throws, so callers must handle ArgumentOutOfRangeException.
				default:
					throw new ArgumentOutOfRangeException(
						"Unknown RpcMealTime flag: " + mealTimeFlag);
			}
		}
	}
}
