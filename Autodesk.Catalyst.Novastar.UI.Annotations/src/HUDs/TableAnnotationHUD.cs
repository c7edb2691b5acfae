/*
 * Draws a page-navigation bar beneath a paged object: first, previous, next and last buttons, an
 * editable current-page field and a total-page label. The current page is kept locally in
 * mCurrentPageIndex, seeded from the navigatable object and re-read by RefreshState. User changes
 * are not written back to the object; they are announced by firing NavigationChangedEvents. Show
 * adds the HUD to the document window's heads-up display list and subscribes the control handlers,
 * and Hide reverses both steps. Draw recomputes the whole layout from left to right on every call,
 * and UpdateButtons enables or disables the buttons by comparing the index with PageCount.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.HUDs
{
	using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
	using Autodesk.Catalyst.UI.Controls;
	using Autodesk.Catalyst.Components;
	using Autodesk.Catalyst.Components.OverlayControls.Controls;
	using Autodesk.Catalyst.Components.OverlayControls.Windows;
	using Autodesk.Catalyst.Components.Core.Math;
	using Autodesk.Catalyst.Components.Display.Geometry;
	using System.Drawing;
	using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
	using Autodesk.Catalyst.Components.Display.Attributes;
    using Autodesk.Catalyst.Components.Model.Objects;
	using System;
	using Autodesk.Catalyst.Components.Annotations.Events;
	using Autodesk.Catalyst.Components.Annotations.Interface;
	using Window = Autodesk.Catalyst.Components.OverlayControls.Windows.Window;

	/// <summary>
	/// Heads-up display for paging through a multi-page table annotation.
	/// </summary>
	internal class TableAnnotationHUD : Window
	{
		/// <summary>
		/// The index is seeded from the object's CurrentPage before InitializeComponents runs,
		/// because that method writes the index into the edit field and calls UpdateButtons with
		/// it. The events object is fetched from the application's event manager by key with an
		/// "as" cast, so it is null if that entry is a different type.
		/// </summary>
		public TableAnnotationHUD(Application application, Autodesk.Catalyst.Components.Framework.Objects.Document document, INavigatableObject navigatableobj) : base(application)
		{
			Document = document;
			Window = document.DefaultWindow;
			this.mNavigatableObject = navigatableobj;
			this.mNavigationChangedEvents = application.EventManager["Catalyst-Events-NavigationChangedEvents"] as NavigationChangedEvents;
			this.mCurrentPageIndex = mNavigatableObject.CurrentPage;
			InitializeComponents();
		}

		/// <summary>
		/// The HUD is exactly as tall as its background image.
		/// </summary>
		public int Height
		{
			get { return mBackGroundImage.Extents.Height; }
		}

		/// <summary>
		/// Adds padding and element widths in the same order that Draw places them, so the
		/// background width matches the laid-out row. The fixed padding totals 34 pixels:
		/// PADDING_BEGINEND twice (10), PADDING_BUTTONS four times (20) and PADDING_TEXT once (4).
		/// The total-page label is measured through the ModelDocument's renderer, so Document must
		/// be a ModelDocument.
		/// </summary>
		public int Width
		{
			get {return PADDING_BEGINEND + mbtnFirstPage.Extents.Width + PADDING_BUTTONS + 
					mbtnPreviousPage.Extents.Width + PADDING_BUTTONS + mCurrentPageEdit.Extents.Width +
					mCurrentPageEdit.TextSize.Width + PADDING_TEXT + 
					(Document as ModelDocument).DefaultModelWindow.Renderer.ComputeSize(mTotalPageText).Size.Width + PADDING_BUTTONS+
					mbtnNextPage.Extents.Width + PADDING_BUTTONS+ mbtnLastPage.Extents.Width+
                    PADDING_BEGINEND;
			}
		}

		/// <summary>
		/// Re-reads PageCount and CurrentPage from the object and formats both labels with the
		/// resource strings, so the HUD matches the object after its pages change elsewhere.
		/// </summary>
		public void RefreshState()
        {
			mTotalPageText.Message = string.Format(Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.PageCountMessage,mNavigatableObject.PageCount);

			this.mCurrentPageIndex = mNavigatableObject.CurrentPage;
			mCurrentPageEdit.Text = string.Format(Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.CurrentPageMessage, this.mCurrentPageIndex);
			UpdateButtons();
        }
		#region IHeadsUpDisplay implementations

		/// <summary>
		/// Reading Bounds returns the background image extents that Draw keeps updated. A value
		/// assigned here goes to the base class and is not what the getter reads back.
		/// </summary>
		public override Rectangle Bounds
		{
			get {return mBackGroundImage.Extents;}
			set { base.Bounds = value;}
		}

		protected override void Compose()
		{
		}

		/// <summary>
		/// Draw wraps each button, the edit field and the background in
		/// PushHitTestItem/PopHitTestItem, which is what lets a point be matched to a control here.
		/// </summary>
		public override HeadsUpDisplayItem GetHitItem(Point point)
		{
			return HitTest(point);
 
		}

		/// <summary>
		/// Draws nothing unless the context is a ModelHeadsUpDisplayDrawContext.
		/// </summary>
		public override void Draw(HeadsUpDisplayDrawContext context)
		{
			ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
			if (modelContext == null)
			{
				return;
			}

			// Right-aligns the HUD with the object's right edge and places its top PADDING_TA
			// pixels below the object's bottom. Example: ShowPosition (100, 50), CurrentWidth 300,
			// CurrentHeight 200 and Width 180 give x = 400 + 1 - 180 = 221 and y = 250 + 7 = 257.
			Point point = new Point((int)(mNavigatableObject.ShowPosition.x + mNavigatableObject.CurrentWidth) + 1 - Width, (int)(mNavigatableObject.ShowPosition.y + mNavigatableObject.CurrentHeight) + PADDING_TA);

			// Bounds and the background size are reset on every draw because Width depends on the
			// measured total-page text, which changes with the page count.
			Bounds = new Rectangle(point, new Size(Width, Height));
			mBackGroundImage.SetWidth(Width);
			mBackGroundImage.SetLocation(point);

			//draw the background image
			PushDefaultAttributes(context);

			// Forces the background to be drawn fully opaque.
			modelContext.PushAttribute(OpacityAttribute.AbsoluteOpaque);
			modelContext.PushHitTestItem(mBackGroundImage);
			mBackGroundImage.Draw(context);
			modelContext.PopHitTestItem();

			PopDefaultAttributes(modelContext);
			modelContext.PopAttribute();

			//draw the first page button
			point.Offset(PADDING_BEGINEND, (mBackGroundImage.Extents.Height - mbtnFirstPage.Extents.Height) / 2);
			// The earlier offset moved the point right by PADDING_BEGINEND and down by half the
			// height difference, which centers the button vertically. Example: a background 30
			// high and a button 20 high give a 5-pixel drop.
			mbtnFirstPage.SetLocation(point);

			PushDefaultAttributes(context);
			modelContext.PushHitTestItem(mbtnFirstPage);
			mbtnFirstPage.Draw(context);
			modelContext.PopHitTestItem();
			PopDefaultAttributes(modelContext);


			//draw the previous page button
			point.Offset(PADDING_BUTTONS, 0);
			// The same point is moved cumulatively: first a gap, then the width of the element
			// just drawn, so each control starts right after the previous one.
			Rectangle rec = mbtnFirstPage.Extents;
			point.Offset(rec.Width, 0);
			mbtnPreviousPage.SetLocation(point);
			
			PushDefaultAttributes(context);
			modelContext.PushHitTestItem(mbtnPreviousPage);
			mbtnPreviousPage.Draw(context);
			modelContext.PopHitTestItem();
			PopDefaultAttributes(modelContext);

			//draw the current page EditText
			point.Offset(PADDING_BUTTONS, 0);
			Rectangle rec2 = mbtnPreviousPage.Extents;
			point.Offset(rec2.Width, 0);
			mCurrentPageEdit.SetLocation(new Point(point.X, point.Y));

			PushDefaultAttributes(context);
			modelContext.PushHitTestItem(mCurrentPageEdit);
			mCurrentPageEdit.Draw(context);
			modelContext.PopHitTestItem();
			PopDefaultAttributes(modelContext);

			//draw the total page   Text  
			point.Offset(PADDING_TEXT, 0);
			// The label is offset by both the edit control's extents width and its text width,
			// matching the Width property so the row fits the background.
			Size size = mCurrentPageEdit.TextSize;
			Rectangle rec3 = mCurrentPageEdit.Extents;
			point.Offset(size.Width + rec3.Width, 0);
			// (h + 1) / 2 rounds half the button height up for odd heights. Example: a height of
			// 21 puts the label 11 pixels below the row's top.
			mTotalPageText.Position = new Point3d(point.X, point.Y + (mbtnFirstPage.Extents.Height+1) / 2, 0);

			PushDefaultAttributes(context);
			// The label is drawn straight to the context without a hit-test item, so clicks never
			// resolve to it.
			modelContext.Draw(mTotalPageText);
			PopDefaultAttributes(modelContext);

			//draw the NextPage Button

			point.Offset(PADDING_BUTTONS, 0);
			// The next button is placed after the rendered width of the total-page label, using
			// the same measurement that Width uses.
			Rectangle re = 	(Document as ModelDocument).DefaultModelWindow.Renderer.ComputeSize(mTotalPageText);
			point.Offset(re.Size.Width, 0);
			mbtnNextPage.SetLocation(point);
			
			PushDefaultAttributes(context);
			modelContext.PushHitTestItem(mbtnNextPage);
			mbtnNextPage.Draw(context);
			modelContext.PopHitTestItem();
			PopDefaultAttributes(modelContext);


			//draw the LastPage Button
			point.Offset(PADDING_BUTTONS, 0);
			point.Offset(mbtnNextPage.Extents.Width, 0);
			mbtnLastPage.SetLocation(point);
			
			PushDefaultAttributes(context);
			modelContext.PushHitTestItem(mbtnLastPage);
			mbtnLastPage.Draw(context);
			modelContext.PopHitTestItem();
			PopDefaultAttributes(modelContext);
		}

		/// <summary>
		/// Is this HUD visible?
		/// </summary>
		/// <returns></returns>
		public override bool IsShowing()
		{
			return mIsShowing;
		}

		/// <summary>
		/// Show this HUD.
		/// </summary>
		public override void Show()
		{
			// A table with zero or one page gets no HUD. The IsShowing check makes repeated calls
			// harmless and stops handlers being subscribed twice.
			if (mNavigatableObject.PageCount<=1)
			{
				return;
			}
			if (IsShowing())
			{
				return;
			}
			// Handlers are attached only while the HUD is in the window's list, so clicks on a
			// hidden HUD are not processed.
			Window.HeadsUpDisplays.Add(this);
			mIsShowing = true;
			Advise();
		}


		/// <summary>
		/// Hide this HUD.
		/// </summary>
		public override void Hide()
		{
			if (!IsShowing())
			{
				return;
			}

			// Undoes Show in reverse: remove from the window, clear the flag, then unsubscribe.
			Window.HeadsUpDisplays.Remove(this);
			mIsShowing = false;
			UnAdvise();

		}

		public override void Invalidate()
		{
		}

		#endregion
		#region IAppearanceControl wrappers

		public override float Opacity
		{
			get
			{
				return base.Opacity;
			}
			set
			{
				// don't set the opacity if it doesn't change to avoid invalidating every time
				if (value != base.Opacity)
				{
					base.Opacity = value;
					Invalidate();
					Document.Draw();
				}
			}
		}
		#endregion
		#region UI event handlers
		/// <summary>
		/// The clicked image is set and drawn at once as press feedback. UpdateButtons then
		/// replaces it with the enabled or disabled image, and the second Draw shows that final
		/// state. The FirstPage event carries 0; the state value alone says which page is meant.
		/// </summary>
		private void mbtnFirstPage_OnButtonClick(object sender, System.EventArgs e)
		{
			mbtnFirstPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableFirstPageClick, Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableFirstPageClick);
			Document.Draw();
			this.mCurrentPageIndex = 1;
			mCurrentPageEdit.Text = this.mCurrentPageIndex.ToString();
			mNavigationChangedEvents.FireNavigationChanged(this, new NavigationChangedEventsAgrs(NavigationChangedState.NavigationChangedState_FirstPage, 0)); 
		
			UpdateButtons();
			Document.Draw();
		}

		/// <summary>
		/// Jumps to PageCount; the LastPage event also carries 0 rather than the page number.
		/// </summary>
		private void mbtnLastPage_OnButtonClick(object sender, System.EventArgs e)
		{
			mbtnLastPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableLastPageClick, Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableLastPageClick);
			Document.Draw();

			this.mCurrentPageIndex = this.mNavigatableObject.PageCount;
			mCurrentPageEdit.Text = this.mCurrentPageIndex.ToString();
			mNavigationChangedEvents.FireNavigationChanged(this, new NavigationChangedEventsAgrs(NavigationChangedState.NavigationChangedState_LastPage, 0)); 
		
			UpdateButtons();
			Document.Draw();
		}

		/// <summary>
		/// The increment has no bounds check of its own. UpdateButtons disables this button once
		/// the index reaches PageCount.
		/// </summary>
		private void mbtnNextPage_OnButtonClick(object sender, System.EventArgs e)
		{
			 mbtnNextPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableNextPageClick, Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableNextPageClick);
			 Document.Draw();
			 this.mCurrentPageIndex++;
			 mCurrentPageEdit.Text = this.mCurrentPageIndex.ToString();
			 mNavigationChangedEvents.FireNavigationChanged(this, new NavigationChangedEventsAgrs(NavigationChangedState.NavigationChangedState_NextPage, 0));

			 UpdateButtons();
			 Document.Draw();
		}

		/// <summary>
		/// Mirrors the next handler. The button is disabled by UpdateButtons once the index falls
		/// to 1.
		/// </summary>
		private void mbtnPreviousPage_OnButtonClick(object sender, System.EventArgs e)
		{
			mbtnPreviousPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TablePreviousPageClick, Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TablePreviousPageClick);
			Document.Draw();
			this.mCurrentPageIndex--;
			mCurrentPageEdit.Text = this.mCurrentPageIndex.ToString();
			mNavigationChangedEvents.FireNavigationChanged(this, new NavigationChangedEventsAgrs(NavigationChangedState.NavigationChangedState_PreviousPage, 0));
			
			UpdateButtons();
			Document.Draw();
		}

		/// <summary>
		/// Saves the text as it was when editing began, so an invalid entry can be reverted in
		/// TextEndEdit.
		/// </summary>
		private void mCurrentPageEdit_TextBeginEdit(object sender, System.EventArgs e)
		{
			this.mOriginalPageText= mCurrentPageEdit.Text;
		}

		/// <summary>
		/// A parse failure leaves tempPageIndex at 0, which the range check rejects. Example with
		/// PageCount 5: "abc" and "7" both restore the saved text, while "3" sets the index to 3
		/// and fires the Current state with 3. Unlike the button events, this event carries the
		/// page number.
		/// </summary>
		private void mCurrentPageEdit_TextEndEdit(object sender, System.EventArgs e)
		{	
			int tempPageIndex = 0;
			try
			{
				tempPageIndex = Int32.Parse(mCurrentPageEdit.Text);
			}
			catch (Exception )
			{
			}

			//if the index is out of range, restore the original text
			if (tempPageIndex < 1 || tempPageIndex > this.mNavigatableObject.PageCount)
			{
				mCurrentPageEdit.Text = this.mOriginalPageText;
				return;
			}

			mCurrentPageIndex = tempPageIndex;
			UpdateButtons();
			mNavigationChangedEvents.FireNavigationChanged(this, new NavigationChangedEventsAgrs(NavigationChangedState.NavigationChangedState_Current, this.mCurrentPageIndex));
			Document.Draw();
		}
		#endregion
		/// <summary>
		/// Must run after mNavigatableObject and mCurrentPageIndex are set, since both feed the
		/// initial texts and the button states. The previous button starts disabled, but
		/// UpdateButtons at the end decides every button's real state from the index.
		/// </summary>
		private void InitializeComponents()
		{
			// commonly used geometries:
			mBackGroundImage =new StaticImage(this);
            mBackGroundImage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableHUDBackground, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableHUDBackground);

			
			////////////////////////////////////////////////////////////////////////////////////
			//// first page button
			mbtnFirstPage = new ExplosionButton(this);
			mbtnFirstPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableFirstPage, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableFirstPage);
			mbtnFirstPage.ToolTip.Title = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableAnnotationHUDFirstPage;
			mbtnFirstPage.ToolTip.Content = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableAnnotationHUDFirstPageContent;

			//// previous page button
			mbtnPreviousPage = new ExplosionButton(this);
            mbtnPreviousPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TablePreviousPageDisable, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TablePreviousPageDisable);
			mbtnPreviousPage.ToolTip.Title = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableAnnotationHUDPrePage;
			mbtnPreviousPage.ToolTip.Content = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableAnnotationHUDPrePageContent;
			mbtnPreviousPage.Enabled = false;

			//// next page button
			mbtnNextPage = new ExplosionButton(this);
            mbtnNextPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableNextPageEnable, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableNextPageEnable);
			mbtnNextPage.ToolTip.Title = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableAnnotationHUDNextPage;
			mbtnNextPage.ToolTip.Content = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableAnnotationHUDNextPageContent;

			//// last page button
			mbtnLastPage = new ExplosionButton(this);
            mbtnLastPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableLastPage, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableLastPage);
			mbtnLastPage.ToolTip.Title = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableAnnotationHUDLastPage;
			mbtnLastPage.ToolTip.Content = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.TableAnnotationHUDLastPageContent;

			/////////////////////////////////////////////////////////////////////////////
			//current page edit text
			mCurrentPageEdit = new InPlaceEditControl( this);
			// The field takes its size from its image through UseImageSize, SetHeight and
			// SetWidth. Every state image is the same one, so the field looks the same whether it
			// is selected, highlighted or being edited.
			mCurrentPageEdit.Text = string.Format("{0}", this.mCurrentPageIndex);
			mCurrentPageEdit.SizeFixed = true;
			mCurrentPageEdit.Readonly = false;
			mCurrentPageEdit.Multiline = false;
			mCurrentPageEdit.AutoEllipsis = false;
			mCurrentPageEdit.Alignment = Text.TextAlignment.AlignCenter;
			mCurrentPageEdit.VerticalAlignment = Text.VerticalTextAlignment.AlignBottom;
			
			mCurrentPageEdit.Padding = PADDING_FOR_TEXT;

			mCurrentPageEdit.UseImageSize = true;
            mCurrentPageEdit.ImageForUnselectedNormal = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableCurrentPageUnSelectNormal;
            mCurrentPageEdit.ImageForUnselectedHighlight = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableCurrentPageUnSelectNormal;
            mCurrentPageEdit.ImageForUnselectedActive = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableCurrentPageUnSelectNormal;
            mCurrentPageEdit.ImageForSelectedNormal = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableCurrentPageUnSelectNormal;
            mCurrentPageEdit.ImageForSelectedHighlight = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableCurrentPageUnSelectNormal;
            mCurrentPageEdit.ImageDefault = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableCurrentPageUnSelectNormal;
            mCurrentPageEdit.ImageForHighlight = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableCurrentPageUnSelectNormal;
            mCurrentPageEdit.ImageForSelectedActive = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableCurrentPageUnSelectNormal;
            mCurrentPageEdit.ImageForSelectedEditText = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableCurrentPageUnSelectNormal;
            mCurrentPageEdit.SetHeight(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableCurrentPageUnSelectNormal.Height);
            mCurrentPageEdit.SetWidth(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableCurrentPageUnSelectNormal.Width);

			mCurrentPageEdit.Selected = true;
			
			/////////////////////////////////////////////////////////
			string tempString = string.Format("/ {0}", mNavigatableObject.PageCount);
			mTotalPageText = new Text(GlobalStorageProvider.Instance,tempString);
			mTotalPageText.FontSize = 15;
			mTotalPageText.Typeface = "Segoe UI";
			mTotalPageText.Alignment = Text.TextAlignment.AlignCenter;
			mTotalPageText.VerticalAlignment = Text.VerticalTextAlignment.AlignBottom;
			
			UpdateButtons();
		}

		/// <summary>
		/// Called only from Show, after the IsShowing guard, so each handler is attached at most
		/// once.
		/// </summary>
		private void Advise()
		{
			mbtnFirstPage.OnButtonClick += new ExplosionButton.ClickEventHandler(mbtnFirstPage_OnButtonClick);
			mbtnLastPage.OnButtonClick += new ExplosionButton.ClickEventHandler(mbtnLastPage_OnButtonClick);
			mbtnNextPage.OnButtonClick += new ExplosionButton.ClickEventHandler(mbtnNextPage_OnButtonClick);
			mbtnPreviousPage.OnButtonClick += new ExplosionButton.ClickEventHandler(mbtnPreviousPage_OnButtonClick);
			mCurrentPageEdit.TextEndEdit += new EventHandler(mCurrentPageEdit_TextEndEdit);
			mCurrentPageEdit.TextBeginEdit += new EventHandler(mCurrentPageEdit_TextBeginEdit);
		}

		/// <summary>
		/// New delegates built from the same method and target compare equal in C#, so these
		/// removals detach the handlers that Advise added.
		/// </summary>
		private void UnAdvise()
		{
			mbtnFirstPage.OnButtonClick -= new ExplosionButton.ClickEventHandler(mbtnFirstPage_OnButtonClick);
			mbtnLastPage.OnButtonClick -= new ExplosionButton.ClickEventHandler(mbtnLastPage_OnButtonClick);
			mbtnNextPage.OnButtonClick -= new ExplosionButton.ClickEventHandler(mbtnNextPage_OnButtonClick);
			mbtnPreviousPage.OnButtonClick -= new ExplosionButton.ClickEventHandler(mbtnPreviousPage_OnButtonClick);
			mCurrentPageEdit.TextEndEdit -= new EventHandler(mCurrentPageEdit_TextEndEdit);
			mCurrentPageEdit.TextBeginEdit -= new EventHandler(mCurrentPageEdit_TextBeginEdit);
		}

		/// <summary>
		/// When enabled, the button gets a preview image and the enable image as its two images.
		/// When disabled, it gets the disable image for both.
		/// </summary>
		private void UpdateNextPageButton(bool bEnable)
		{
			if (bEnable)
			{
				mbtnNextPage.Enabled = true;
				mbtnNextPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableNextPagePreview, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableNextPageEnable);
			}
			else
			{
				mbtnNextPage.Enabled = false;
				mbtnNextPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableNextPageDisable, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableNextPageDisable);
			}
		}

		private void UpdatePreviousPageButton(bool bEnable)
		{
			if (bEnable)
			{
				mbtnPreviousPage.Enabled = true;
				mbtnPreviousPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TablePreviousPagePreview, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TablePreviousPageEnable);
			}
			else
			{
				mbtnPreviousPage.Enabled = false;
				mbtnPreviousPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TablePreviousPageDisable, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TablePreviousPageDisable);
			}
		}
		
		private void UpdateFirstPageButton(bool bEnable)
		{
			if (bEnable)
			{
				mbtnFirstPage.Enabled = true;
				mbtnFirstPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableFirstPagePreview, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableFirstPage);
			}
			else
			{
				mbtnFirstPage.Enabled = false;
				mbtnFirstPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableFirstPageDisable, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableFirstPageDisable);
			}
		}
		
		private void UpdateLastPageButton(bool bEnable)
		{
			if (bEnable)
			{
				mbtnLastPage.Enabled = true;
				mbtnLastPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableLastPagePreview, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableLastPage);
			}
			else
			{
				mbtnLastPage.Enabled = false;
				mbtnLastPage.SetImages(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableLastPageDisable, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.TableLastPageDisable);
			}
		}
		/// <summary>
		/// First and previous are enabled only when the index is above 1; next and last only when
		/// it is below PageCount. Example with PageCount 4: index 1 enables only next and last,
		/// index 4 only first and previous, and index 2 enables all four.
		/// </summary>
		private void UpdateButtons()
		{
			UpdateFirstPageButton(this.mCurrentPageIndex >1);
			UpdatePreviousPageButton(this.mCurrentPageIndex >1);
			UpdateNextPageButton(this.mCurrentPageIndex <this.mNavigatableObject.PageCount);
			UpdateLastPageButton(this.mCurrentPageIndex <this.mNavigatableObject.PageCount);
		}

		#region Data members

		/// <summary>
		/// One-based page index; the constructor overwrites it with the object's CurrentPage.
		/// </summary>
		int mCurrentPageIndex = 1;
		/// <summary>
		/// Edit-field text captured at the start of editing, used to revert rejected input.
		/// </summary>
		string mOriginalPageText = string.Empty;
		private Point mStartPoint = new Point(0,0);
		
		/// <summary>
		/// Tracks membership in the window's heads-up display list; Show and Hide check it first.
		/// </summary>
		bool mIsShowing;

		// commonly used geometries:
        private StaticImage mBackGroundImage;

		private ExplosionButton mbtnFirstPage;
		private ExplosionButton mbtnLastPage;
		private ExplosionButton mbtnPreviousPage;
		private ExplosionButton mbtnNextPage;

		private InPlaceEditControl mCurrentPageEdit;

		private Text mTotalPageText;

		private INavigatableObject mNavigatableObject;
		/// <summary>
		/// Channel through which this HUD announces page changes; the handlers fire it instead of
		/// setting the object's page.
		/// </summary>
		private NavigationChangedEvents mNavigationChangedEvents;
		/// <summary>
		/// One pixel of padding is passed to the edit control's Padding.
		/// </summary>
		private static readonly Margins PADDING_FOR_TEXT = new Margins(1, 1, 0, 0);
		private static readonly int PADDING_BEGINEND = 5;
		private static readonly int PADDING_BUTTONS = 5;
		private static readonly int PADDING_TEXT = 4;
		/// <summary>
		/// Vertical gap in pixels between the bottom of the object and the top of the HUD.
		/// </summary>
		private static readonly int PADDING_TA = 7;
		#endregion
	}
}
