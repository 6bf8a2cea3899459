/*
 * Base for one value slot of a logbook row: subclasses implement Render and push text, an icon and
 * optional pictures through UpdateControls. Each constructor binds the value text and icon views
 * by ID from a container, either the left or right slot of a LogBookRowDetailView chosen by
 * firstField, or the left slot of a TableRow, which also binds a picture indicator. It then clears
 * the views with ResetView and sets the default text size. SetShowDashesIfNull, SetPicture and
 * SetTextSize only store state that UpdateControls and RenderEmptyWidget read, so they take effect
 * on the next render.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Content.Res;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Android.Graphics.Drawables;
using Java.Lang;
using Android.Text;
using Android.Text.Style;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;
using Telvimex.AccuChekConnect.Core.DomainModel;
using static Telvimex.AccuChekConnect.Core.Extensions.ObjectExt;
using static Telvimex.AccuChekConnect.Android.JavaHelpers.ObjectExtension;

namespace Telvimex.AccuChekConnect.Android.Presentation.Logbook
{
	public abstract class LogbookEntryWidget
	{
		/// <summary>
		/// Assigned only by the TableRow constructor.
		/// </summary>
		readonly ImageView mPicture;
		protected internal Context mContext;
		protected internal LayoutInflater inflater;
		protected internal Resources res;
		protected internal bool showPicture;
		protected internal bool showDashesIfNull;
		protected internal int textSizeInDip;
		protected internal TextView mDisplayText;
		protected internal TextView mFirstText;
		protected internal TextView mSecondText;
		protected internal ImageView mPictureIcon;
	    protected internal bool bFirstField;
	    protected internal View mContainer;
	    protected internal bool showIcon = true;
	    /// <summary>
	    /// Pictures from SetPicture, merged into the picture indicator's tag during UpdateControls.
	    /// </summary>
	    List<Picture> mPictures = new List<Picture>();

		/// <summary>
		/// firstField picks the left or right value views, while both title texts are bound in
		/// either case.
		/// </summary>
		protected LogbookEntryWidget (Context context, bool firstField, LogBookRowDetailView container)
		{
			mContext = context;
			bFirstField = firstField;
			mContainer = container;
			res = mContext.Resources;

			if (bFirstField)
			{
			    mDisplayText = mContainer.FindViewById<TextView>(Resource.Id.detailsRowOverview_left_value_text);
			    mPictureIcon = mContainer.FindViewById<ImageView>(Resource.Id.detailsRowOverview_left_value_PictureIcon);
			}
			else {
			    mDisplayText = mContainer.FindViewById<TextView>(Resource.Id.detailsRowOverview_right_value_text);
			    mPictureIcon = mContainer.FindViewById<ImageView>(Resource.Id.detailsRowOverview_right_value_PictureIcon);
			}
			mFirstText = mContainer.FindViewById<TextView>(Resource.Id.detailsRowOverview_left_title_text);
			mSecondText = mContainer.FindViewById<TextView>(Resource.Id.detailsRowOverview_right_title_text);
			// ResetView reads mContainer and the bound views, so it must run after they are
			// assigned.
			ResetView ();
			SetTextSize (18);
		}

		/// <summary>
		/// A TableRow always uses the left slot IDs.
		/// </summary>
		protected LogbookEntryWidget (Context context, TableRow row)
		{
			mContext = context;
			res = mContext.Resources;
			bFirstField = true;
			mContainer = row;

			mDisplayText = row.FindViewById<TextView>(Resource.Id.overview_left_value_text);
			mPictureIcon = row.FindViewById<ImageView>(Resource.Id.overview_left_value_PictureIcon);
			mPicture = row.FindViewById<ImageView>(Resource.Id.overview_left_value_PictureIcon2);
			mFirstText = mContainer.FindViewById<TextView>(Resource.Id.detailsRowOverview_left_title_text);
			mSecondText = mContainer.FindViewById<TextView>(Resource.Id.detailsRowOverview_right_title_text);
			ResetView ();
			SetTextSize (18);
		}

		/// <summary>
		/// Clears the texts, uses image resource 0 to clear both images, and hides the left and
		/// right rows through Maybe.
		/// </summary>
		public void ResetView ()
		{
			// Looked up directly in the container, whichever slot mDisplayText was bound to.
			var iv = mContainer.FindViewById<TextView> (Resource.Id.overview_left_value_text);
			if (iv != null)
				iv.Text = string.Empty;
			if(mDisplayText != null)
				mDisplayText.Text = string.Empty;
			if (mPictureIcon != null)
				mPictureIcon.SetImageResource (0);
			if (mPicture != null)
				mPicture.SetImageResource (0);
			if (mFirstText != null)
				mFirstText.Text = string.Empty;
			if (mSecondText != null)
				mSecondText.Text = string.Empty;
			mContainer.FindViewById<RelativeLayout>(Resource.Id.detailsRowOverview_right_row)
				.Maybe<RelativeLayout>(advisorRow =>
				{
					advisorRow.Visibility = ViewStates.Gone;
				});

			mContainer.FindViewById<RelativeLayout>(Resource.Id.detailsRowOverview_left_row)
				.Maybe<RelativeLayout>(advisorRow =>
				{
					advisorRow.Visibility = ViewStates.Gone;
				});
		}

		/// <summary>
		/// The span covers only the units. For "120" and "mg/dL" the text is "120 mg/dL", start is
		/// 4 and end is 9, so "mg/dL" is drawn at 66% size.
		/// </summary>
		protected internal static SpannableString AppendAndScaleDownUnitString (string displayText, string units)
		{
			var result = new SpannableString (displayText + " " + units);
			int start = displayText.Length + 1;
			int end = result.Length ();
			var spanTypes = SpanTypes.ExclusiveExclusive;
			result.SetSpan (new RelativeSizeSpan (0.66f), start, end, spanTypes);
			return result;
		}

		/// <summary>
		/// Only the units are scaled, not the postfix. For "120", "mg/dL" and "after meal" the text
		/// is "120 mg/dL, after meal" and the span runs from 4 to 9.
		/// </summary>
		protected internal static SpannableString AppendAndScaleDownUnitStringAndPostfix (string displayText, string units, string postfix)
		{
			var result = new SpannableString (displayText + " " + units + ", " + postfix);
			int start = displayText.Length + 1;
			int end = start + units.Length;
			var spanTypes = SpanTypes.ExclusiveExclusive;
			result.SetSpan (new RelativeSizeSpan (0.66f), start, end, spanTypes);
			return result;
		}

		/// <summary>
		/// Sets to true if empty fields (null values fields for the logbook entry) should show dashes
		/// </summary>
		/// <param name="value">If set to <c>true</c>, empty logbook field will show dashes.</param>
		public virtual void SetShowDashesIfNull(bool value)
		{
			showDashesIfNull = value;
		}

		public virtual void SetShowIcon(bool value) { showIcon = value; }

		/// <summary>
		/// Replaces the stored list, and showPicture decides whether UpdateControls shows the
		/// indicator.
		/// </summary>
		public virtual void SetPicture(bool hasPictures, List<Picture > pictures)
		{
			mPictures = pictures;
			showPicture = hasPictures;
		}

		public void SetTextSize(int dip)
		{
			this.textSizeInDip = dip;
		}

		public abstract void Render(LogBookEntryViewModel entry);

	    /// <summary>
	    /// Wrapping the string in a Java string sends plain and spanned text through the same
	    /// ICharSequence overload.
	    /// </summary>
	    protected internal virtual void UpdateControls(string display, Drawable icon)
	    {
            UpdateControls(new Java.Lang.String(display), icon);
		}

        /// <summary>
        /// Applies pictures first, then the icon, then the text, its size and its color, in the
        /// same way on every render.
        /// </summary>
        protected internal virtual void UpdateControls(ICharSequence display, Drawable icon)
        {
            if (showPicture)
            {
                mPicture.Visibility = ViewStates.Visible;
                mPicture.SetImageDrawable(ResourcesHelper.GetDrawable(Resource.Drawable.ic_action_picture, res));

                // The first render stores this widget's list as the tag. Later renders read the
                // tag back, append this widget's pictures and store the merged list, so the tag
                // collects pictures from every widget that renders into this row.
                if (mPicture.Tag == null)
                {
                    mPicture.Tag = mPictures.ToJavaObject();
                }
                else
                {
                    var orgList = mPicture.Tag.ToNetObject<List<Picture>>();
                    if (orgList != null)
                    {
                        orgList.AddRange(mPictures);
                    }
                    mPicture.Tag = orgList.ToJavaObject();
                }

            }

            if (icon != null)
            {
                // Copying the drawable's level keeps a level-based drawable in the same state
                // after it is assigned.
                mPictureIcon.SetImageLevel(icon.Level);
                mPictureIcon.SetImageDrawable(icon);
            }

            

            mDisplayText.TextFormatted = display;
            mDisplayText.SetTextSize(ComplexUnitType.Px, textSizeInDip);
            if (mContainer != null)
            {
                // The status text of the same slot gets the same size as the value text.
                if (bFirstField)
                {
                    mContainer
                        .FindViewById<TextView>(Resource.Id.detailsRowOverview_left_value_status_text)
                        .SetTextSize(ComplexUnitType.Px, textSizeInDip);
                }
                else
                {
                    mContainer
                    .FindViewById<TextView>(Resource.Id.detailsRowOverview_right_value_status_text)
                    .SetTextSize(ComplexUnitType.Px, textSizeInDip);
                }          
            }

            // The color is set back to gray on every update, overriding any earlier color on this
            // text.
            mDisplayText.SetTextColor(ResourcesHelper.GetColor(Resource.Color.text_gray, res));
		}

		/// <summary>
		/// Collapses this slot's value row; ShowWidget makes the same row visible again.
		/// </summary>
		protected internal virtual void HideWidget()
		{
		    if (bFirstField)
		    {
		        mContainer
		            .FindViewById(Resource.Id.detailsRowOverview_left_value_row)
		            .Visibility = ViewStates.Gone;
		    }
		    else
		    {
		        mContainer
		            .FindViewById(Resource.Id.detailsRowOverview_right_value_row)
		            .Visibility = ViewStates.Gone;
            }
		}

		protected internal virtual void ShowWidget()
		{
            if (bFirstField)
            {
                mContainer
                    .FindViewById(Resource.Id.detailsRowOverview_left_value_row)
                    .Visibility = ViewStates.Visible;
            }
            else
            {
                mContainer
                    .FindViewById(Resource.Id.detailsRowOverview_right_value_row)
                    .Visibility = ViewStates.Visible;
            }
        }

		public virtual Context GetContext()
		{
			return mContext;
		}


        /// <summary>
        /// With dashes enabled, the empty-field text is shown with the given icon; otherwise the
        /// slot is collapsed.
        /// </summary>
        protected virtual void RenderEmptyWidget(Drawable icon) {
            if (showDashesIfNull) {
                UpdateControls(AppResources.EmptyField, icon);
            } else {
                HideWidget();
            }
        }
    }
}
