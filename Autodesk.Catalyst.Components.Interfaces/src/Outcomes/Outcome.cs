using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// Outcome object.
	/// </summary>
	public class Outcome
	{
		/// <summary>
		/// The inner outcomes.
		/// </summary>
		private List<Outcome> mInnerOutcomes;

		/// <summary>
		/// The html text reference.
		/// </summary>
		private HyperTextReference mHyperTextReference;

		/// <summary>
		/// The description.
		/// </summary>
		private string mDescription = string.Empty;

		/// <summary>
		/// The serverity.
		/// </summary>
		private OutcomeSeverity mSeverity = OutcomeSeverity.Information;

		/// <summary>
		/// Constructor of Outcome.
		/// </summary>
		/// <param name="description">A string containing the description.</param>
		/// <param name="severity">The severity.</param>
		public Outcome(string description, OutcomeSeverity severity)
		{
			mDescription = description;
			mSeverity = severity;

			// The list is created in both constructors, so InnerOutcomes is never null; the getter
			// returns this same list, and callers add to it directly.
			mInnerOutcomes = new List<Outcome>();
		}

		/// <summary>
		/// Constructor of Outcome.
		/// </summary>
		/// <param name="description">A string containing the description.</param>
		/// <param name="parameters">An object array containing the parameter.</param>
		/// <param name="severity">The severity.</param>
		public Outcome(string description, object[] parameters, OutcomeSeverity severity) : this(string.Format(description, parameters), severity)
		{			
		}

		/// <summary>
		/// Gets or sets the Description.
		/// </summary>
		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}

		/// <summary>
		/// Gets or sets the Severity.
		/// </summary>
		public OutcomeSeverity Severity
		{
			get { return mSeverity; }
			set { mSeverity = value; }
		}

		/// <summary>
		/// Gets the inner outcomes.
		/// </summary>
		public List<Outcome> InnerOutcomes
		{
			get { return mInnerOutcomes; }
		}

		/// <summary>
		/// Gets or sets the HperTextReference.
		/// </summary>
		public HyperTextReference HperTextReference
		{
			get { return mHyperTextReference; }
			set { mHyperTextReference = value; }
		}
	}
}
