namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// A link that an outcome offers for more information.
	/// </summary>
	public class HyperTextReference
	{
		private string mHyperText;
		private HyperTextReferenceType mReferenceType;

		public HyperTextReference(string hyperText, HyperTextReferenceType referenceType)
		{
			mHyperText = hyperText;
			mReferenceType = referenceType;
		}

		public string HyperText
		{
			get { return mHyperText; }
		}

		public HyperTextReferenceType ReferenceType
		{
			get { return mReferenceType; }
		}
	}
}
