/*
 * Caches the weight, opacity and line-type menu data in static fields. Each list is built on first
 * access and then reused. A dash line style is mapped to its type-menu entry by the enum member's
 * name.
 */
using System.Collections.Generic;
using static Autodesk.Catalyst.Components.Display.Common.LineAppearance;
using Autodesk.Catalyst.Components.Annotations.Utility;
using System;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context
{
	public static class Utilities
	{
		/// <summary>
		/// Keyed by the DashLineStyle member name, the same key GetString produces.
		/// </summary>
		public static Dictionary<string, TypeMenuData> TypeMenuList => mTypeMenuList ?? (mTypeMenuList = TypeMenuData.GetDataItems());

		private static List<WeightMenuData>  mWeightrMenu;
		private static List<OpacityMenuData> mOpacityMenuList;
		private static Dictionary<string, TypeMenuData> mTypeMenuList;

		public static List<WeightMenuData> WeightMenuList => mWeightrMenu ?? (mWeightrMenu = WeightMenuData.GetDataItems());

		public static List<OpacityMenuData> OpacityMenuList => mOpacityMenuList ?? (mOpacityMenuList = OpacityMenuData.GetDataItems());


		/// <summary>
		/// Returns the enum member's name, which serves as the TypeMenuList key.
		/// </summary>
		public static string GetString(DashLineStyle enumValue)
		{
			return Enum.GetName(typeof(DashLineStyle), enumValue);
		}

		public static TypeMenuData GetTypeMenuData(DashLineStyle enumValue)
		{
			var styleString = GetString(enumValue); 
			// Returns null when no menu entry has that style's name, instead of letting the
			// indexer throw.
			if (!TypeMenuList.ContainsKey(styleString))
				return null;

			return TypeMenuList[styleString];
		}

	}
}
