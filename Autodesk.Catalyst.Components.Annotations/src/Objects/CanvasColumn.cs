/*
 * Models one header column of a table annotation: a column ID into the table's view, a text block
 * showing the column name, a position, a cached visibility flag and a width trait. A column is
 * built fresh from a table, which sets its width from thumbnail settings, or copied from another
 * column's width and visibility. Setting Position, UpdateSize, UpdatePixelScaling and
 * RefreshVisibility send update requests through the display graphics factories, and position and
 * size do so only while the table is updating. A post-stored change to the width trait makes the
 * table reposition its cells. Save and Load write the same fields, and older version 0 data has no
 * width trait.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Annotations.Properties;
using static Autodesk.Catalyst.Components.Annotations.Traits.CanvasColumnTraits;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using static Autodesk.Catalyst.Components.Display.Geometry.Text;
using TextAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.TextAlignment;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
	[DebuggerDisplay("ColumnID: {ColumnID}, DisplayName: {DisplayName}")]
	public class CanvasColumn : StorageObjectIdentified, IDisplayNode, ITraitOwner
	{
		/// <summary>
		/// Width sentinel: a trait width not greater than this means the width is taken from the
		/// table's computed column width.
		/// </summary>
		private static int DEFAULT_WIDTH = 0;
		private StorageObjectHandle<TableAnnotation> mTableAnnotation = null;
		private StorageObjectHandle<IStorageObject> mGraphicsCache = null;
		private TextBlock mTextBlock = null;
		private Point2d mPosition;
		/// <summary>
		/// Stays -1 until a constructor or Load sets it.
		/// </summary>
		private int mColumnID = -1;
		/// <summary>
		/// Last visibility sent to the display, so RefreshVisibility only sends updates when it
		/// changes.
		/// </summary>
		private bool mVisibility = true;
		private TraitDictionary mTraits = null;
		private CanvasColumnWidthTrait mWidthTrait = null;

		public CanvasColumn(TableAnnotation tableAnnotation, int nColumnID) : base(tableAnnotation._StorageProvider)
		{
			mTableAnnotation = tableAnnotation;
			mColumnID = nColumnID;

			// DisplayName reads the view column through mTableAnnotation and mColumnID, so both
			// must be assigned before this line.
			mTextBlock = new TextBlock(tableAnnotation._StorageProvider, DisplayName);
			tableAnnotation.SetFontStyle(mTextBlock.Text);

			mTraits = new TraitDictionary(this);

			Int32 width = DEFAULT_WIDTH;

			// Only thumbnail columns in a visual parts list get an explicit width, widened to fit
			// the header text: for a thumbnail width of 40 and a text width of 55 the column gets
			// 55.
			if (tableAnnotation.VisualPartsList)
			{
				if (tableAnnotation.TableView.GetColumn(nColumnID).IsThumbnail)
				{
					width = tableAnnotation.ThumbnailProperties.Width;

					Int32 minWidth = mTextBlock.Size.Width;

					if (width < minWidth)
					{
						width = minWidth;
					}
				}
			}

			// For any other column the width is 0, so Width falls back to the table's computed
			// width.
			mWidthTrait = new CanvasColumnWidthTrait(this, (float)width);

			mVisibility = this.TableAnnotation.IsVisible(this);

		}

		/// <summary>
		/// Copies the ID, the active width and the cached visibility from another column, but
		/// builds a new text block whose name and font come from this table.
		/// </summary>
		public CanvasColumn(TableAnnotation tableAnnotation, CanvasColumn column) : base(tableAnnotation._StorageProvider)
		{
			mTableAnnotation = tableAnnotation;
			mColumnID = column.ColumnID;

			mTextBlock = new TextBlock(tableAnnotation._StorageProvider, DisplayName);
			tableAnnotation.SetFontStyle(mTextBlock.Text);

			mTraits = new TraitDictionary(this);

			mWidthTrait = new CanvasColumnWidthTrait(this, column.mWidthTrait.ActiveValue);

			mVisibility = column.mVisibility;
		}

		/// <summary>
		/// Used when activating a stored object; the fields are filled by Load.
		/// </summary>
		public CanvasColumn(IRegisteredTypeActivationContext context) : base(context)
		{
		}

		public string DisplayName
		{
			get
			{
				return this.ViewColumn.DisplayName;
			}

			// Changes only the text block's message; the getter still reads the view column's
			// name.
			set
			{
				this.TextBlock.Message = value;
			}
		}

		public int ColumnID
		{
			get
			{
				return mColumnID;
			}
		}

		public TableAnnotation TableAnnotation
		{
			get
			{
				return mTableAnnotation.Target;
			}
		}

		public ViewColumn ViewColumn
		{
			get
			{
				return mTableAnnotation.Target.TableView.GetColumn(mColumnID);
			}
		}

		/// <summary>
		/// Does nothing when visibility is unchanged. Otherwise it sends a Presence update for this
		/// column and for the cell at this column ID in every canvas row, then caches the new
		/// state.
		/// </summary>
		public void RefreshVisibility()
		{
			bool visible = this.TableAnnotation.IsVisible(this);

			if (mVisibility != visible)
			{
				var pathedObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
				var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(pathedObject, UpdateFlags.Presence);
				pathedObject.Object.GraphicsFactory.Update(updateRequest);

				foreach(CanvasRow row in this.TableAnnotation.CanvasRows.Children)
				{
					CanvasCell cell = row.GetCell(this.ColumnID);
					pathedObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(cell);
					updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(pathedObject, UpdateFlags.Presence);
					pathedObject.Object.GraphicsFactory.Update(updateRequest);
				}

				mVisibility = visible;
			}
		}

		public bool Visible
		{
			get
			{
				return this.TableAnnotation.IsVisible(this);
			}
		}

		protected override void _StorageStateChangedToDeleted()
		{
			base._StorageStateChangedToDeleted();

			// Keeps the owned text block's storage state in step with this column when it is
			// deleted or restored.
			mTextBlock._StorageChangeState(StorageObjectStates.Deleted);
		}
		protected override void _StorageStateChangedFromDeleted()
		{
			base._StorageStateChangedFromDeleted();

			mTextBlock._StorageChangeState(StorageObjectStates.Valid);
		}
		IStorageObject IDisplayNode.GraphicsCache
		{
			get
			{
				return (mGraphicsCache == null) ? null : mGraphicsCache.Target;
			}

			// A null value clears the handle; a new handle is created only when the target object
			// actually changes.
			set
			{
				if (value == null)
				{
					if (mGraphicsCache != null)
					{
						mGraphicsCache = null;
					}
				}
				else
				{
					if (mGraphicsCache == null || mGraphicsCache.Target != value)
					{
						mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
					}
				}
			}
		}


		IDisplayNodeGraphicsFactory IDisplayNode.GraphicsFactory
		{
			get
			{
				return CanvasColumnGraphicsFactory.Instance;
			}
		}

		public Point2d Position
		{
			get
			{
				return mPosition;
			}
			// Anchors the header text from the alignment. For example, centered text with value.x
			// 10, width 80 and HeaderHeight 20 at value.y 5 gives (50, 15). An alignment that
			// matches no branch leaves that coordinate at 0.
			set
			{
				TableAnnotation tableAnnotation = (TableAnnotation)mTableAnnotation;
				CanvasColumn c = tableAnnotation.CanvasColumns[this.ColumnID];

				double x = 0, y = 0;

				if (this.TextBlock.Text.Alignment == TextAlignment.Left)
				{
					x = value.x;
				}
				else if (this.TextBlock.Text.Alignment == TextAlignment.Center)
				{
					x = value.x + c.Width / 2.0f;
				}
				else if (this.TextBlock.Text.Alignment == TextAlignment.Right)
				{
					x = value.x + c.Width;
				}

				if (this.TextBlock.Text.VerticalAlignment == VerticalTextAlignment.Bottom)
				{
					y = value.y - tableAnnotation.HeaderHeight / 2.0f + this.TextBlock.Size.Height / 2;
				}
				else if (this.TextBlock.Text.VerticalAlignment == VerticalTextAlignment.Center)
				{
					y = value.y + tableAnnotation.HeaderHeight / 2.0f;
				}
				else if (this.TextBlock.Text.VerticalAlignment == VerticalTextAlignment.Top)
				{
					y = value.y + tableAnnotation.HeaderHeight * 3 / 2.0f - this.TextBlock.Size.Height / 2;
				}
				mTextBlock.Position = new Point2d(x, y);

				// Outside a table update only the text block's position is stored, with no redraw
				// request.
				if (mTableAnnotation.Target.IsUpdating)
				{
					var pathedObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.mTextBlock);
					var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(pathedObject, UpdateFlags.Translation);
					pathedObject.Object.GraphicsFactory.Update(updateRequest);
				}

				// Stores the requested cell position, not the computed text anchor.
				mPosition = value;
			}
		}

		/// <summary>
		/// The table's computed width, without an explicit width and without SizeScale.
		/// </summary>
		public float MinWidth
		{
			get
			{
				return mTableAnnotation.Target.ColumnWidth(ColumnID);
			}
		}

		public float Width
		{
			// An explicit width is returned as is, unscaled. Otherwise, with ColumnWidth 50 and
			// SizeScale.Width 1.5, the result is 75.
			get
			{
				float width = mWidthTrait.ActiveValue;

				if (width > DEFAULT_WIDTH)
				{
					return width;
				}

				return mTableAnnotation.Target.ColumnWidth(ColumnID) * this.TableAnnotation.SizeScale.Width;
			}
			set
			{
				// The value lives only in the trait; OnTraitChanged repositions cells once a
				// change to this trait type is post-stored.
				mWidthTrait.ActiveValue = value;
			}
		}

		/// <summary>
		/// Same rule as Width, but the fallback ignores SizeScale.
		/// </summary>
		public float OriginalWidth
		{
			get
			{
				float width = mWidthTrait.ActiveValue;

				if (width > DEFAULT_WIDTH)
				{
					return width;
				}

				return mTableAnnotation.Target.ColumnWidth(ColumnID);
			}
		}

		public float Height
		{
			get
			{
				return mTableAnnotation.Target.HeaderHeight;
			}
		}

		public TextBlock TextBlock
		{
			get
			{
				return mTextBlock;
			}
		}

		internal void UpdateSize()
		{
			// Truncates to whole units, so a width of 75.9 gives an envelope 75 wide.
			Size size = new Size((int)Width, (int)Height);
			mTextBlock.Envelope = size;

			if (mTableAnnotation.Target.IsUpdating)
			{
				var pathedObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.mTextBlock);
				var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(pathedObject, UpdateFlags.Text);
				pathedObject.Object.GraphicsFactory.Update(updateRequest);

				// After the text update, a graphics cache that is a Group gets a view placement
				// attribute.
				Group group = mTextBlock.GraphicsCache as Group;

				if (group != null)
				{
					group.Attributes.Add(new ViewPlacementAttribute());
				}
			}
		}

		internal Size GetTextSize()
		{
			return this.TextBlock.Size;
		}

		/// <summary>
		/// Unlike Position and UpdateSize, this sends its update whether or not the table is
		/// updating.
		/// </summary>
		public void UpdatePixelScaling()
		{
			var pathedObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.mTextBlock);
			var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(pathedObject, UpdateFlags.eDisplayFlagPixelScaling);
			pathedObject.Object.GraphicsFactory.Update(updateRequest);
		}

		#region StoragePart
		public override void Save(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObjectIdentified");
			base.Save(context);
			context.CurrentStream.PopBase();

			// Field names and order here must match both branches of Load.
			context.CurrentStream.SaveHandle<TableAnnotation>("TableAnnotation", this.mTableAnnotation);
			context.CurrentStream.SaveHandle<IStorageObject>("GraphicsCache", this.mGraphicsCache);
			context.CurrentStream.SaveStorageObject<TextBlock>("TextBlock", this.mTextBlock);
			context.CurrentStream.SaveInt32("ColumnID", this.mColumnID);
			context.CurrentStream.SaveBoolean("Visibility", mVisibility);
			context.CurrentStream.SaveTrait<CanvasColumnWidthTrait>("Width", this.mWidthTrait);
		}

		public override void Load(IStorageContext context)
		{
			// The stored object's version selects the layout; any version other than 0 or 1 leaves
			// these fields unloaded.
			UInt64 version = context.CurrentObject.StorageObjectVersion;

			context.CurrentStream.PushBase("StorageObjectIdentified");
			base.Load(context);
			context.CurrentStream.PopBase();

			switch (version)
			{
				case 0:
					context.CurrentStream.LoadHandle<TableAnnotation>("TableAnnotation", out this.mTableAnnotation);
					context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out this.mGraphicsCache);
					context.CurrentStream.LoadStorageObject<TextBlock>("TextBlock", out this.mTextBlock);
					context.CurrentStream.LoadInt32("ColumnID", out this.mColumnID);
					context.CurrentStream.LoadBoolean("Visibility", out mVisibility);

					// Version 0 data has no width trait, so it gets the sentinel width, meaning
					// the width is computed by the table.
					mWidthTrait = new CanvasColumnWidthTrait(this, (float)DEFAULT_WIDTH);
					break;
				case 1:
					context.CurrentStream.LoadHandle<TableAnnotation>("TableAnnotation", out this.mTableAnnotation);
					context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out this.mGraphicsCache);
					context.CurrentStream.LoadStorageObject<TextBlock>("TextBlock", out this.mTextBlock);
					context.CurrentStream.LoadInt32("ColumnID", out this.mColumnID);
					context.CurrentStream.LoadBoolean("Visibility", out mVisibility);
					context.CurrentStream.LoadTrait<CanvasColumnWidthTrait>("Width", out this.mWidthTrait);
					break;
			}
		}
		#endregion


		#region ITraitOwner Members

		public virtual void OnTraitChanged(TraitChangedContext context)
		{
			// Only reacts after a value is stored, and only to a trait of the width trait's type.
			if (context.Timing == ValueChangedTiming.PostStored)
			{
				if (mWidthTrait != null)
				{
					if (context.Trait.Type == mWidthTrait.Type)
					{
						this.TableAnnotation.RepositionCells(false, true);
					}
				}
			}
		}

		public virtual TraitSystem TraitSystem
		{
			get
			{
				return TraitSystem.GetTraitSystem(this);
			}
		}

		public virtual TraitDictionary Traits
		{
			get
			{
				// Built on first access when no dictionary exists, as after the activation
				// constructor and Load, adding the width trait if one is present.
				if (mTraits == null)
				{
					mTraits = new TraitDictionary(this);

					if (mWidthTrait != null)
					{
						mTraits.Add(mWidthTrait);
					}
				}

				return mTraits;
			}
		}

		#endregion

	}
}
