namespace Autodesk.Catalyst.Components.Core.Utility
{
	public static class HashUtil
	{
		/// <summary>
		/// Combines two hash codes; the order matters.
		/// </summary>
		public static int MixCodes(int code1, int code2)
		{
			unchecked
			{
				return (code1 * 397) ^ code2;
			}
		}

		public static int MixCodes(params int[] codes)
		{
			int hash = 17;
			foreach (int code in codes)
				hash = MixCodes(hash, code);
			return hash;
		}
	}
}
