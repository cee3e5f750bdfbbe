#region Using directives

using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

using Infragistics.Shared;
using Infragistics.Win.UltraWinCarousel;

#endregion // Using directives

namespace Infragistics.Win.Design.Carousel
{
	#region UltraCarouselDesigner class

	/// <summary>
	/// Provides custom design-time support for the <see cref="UltraCarousel"/> control.
	/// </summary>
	public class UltraCarouselDesigner : UltraControlDesigner
	{
		private bool verbsAdded = false;
		private DesignerActionListCollection actionLists = null;

		#region Verbs

		/// <summary>
		/// Returns the design-time verbs supported by the component.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection verbs = base.Verbs;

				if (false == this.verbsAdded && null != verbs)
				{
					verbs.Add(new DesignerVerb(SR.GetString("UltraCarouselDesignerVerb"), new EventHandler(this.ShowDesigner)));
					this.verbsAdded = true;
				}

				return verbs;
			}
		}

		private void ShowDesigner(object sender, EventArgs e)
		{
			CarouselDesignerForm carouselDesignerForm = null;

			try
			{
				carouselDesignerForm = new CarouselDesignerForm(this.Component as UltraCarousel, this);

				IUIService service = this.GetService(typeof(IUIService)) as IUIService;

				if (null != service)
					service.ShowDialog(carouselDesignerForm);
				else
					carouselDesignerForm.ShowDialog();
			}
			finally
			{
				if (null != carouselDesignerForm)
					carouselDesignerForm.Dispose();
			}
		}

		#endregion // Verbs

		#region ActionLists

		/// <summary>
		/// Returns the DesignerActionList collection containing UltraCarouselActionList for this control.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (this.actionLists == null)
				{
					this.actionLists = new DesignerActionListCollection();
					this.actionLists.Add(new UltraCarouselActionList(this.Control as UltraCarousel));
				}
				return this.actionLists;
			}
		}

		#endregion // ActionLists

		#region UltraCarouselActionList class

		/// <summary>
		/// Set of smart tags used to configure the UltraCarousel.
		/// </summary>
		public class UltraCarouselActionList : Design.UltraActionListBase<UltraCarousel>
		{
			/// <summary>
			/// Initializes a new <see cref="UltraCarouselActionList"/>
			/// </summary>
			public UltraCarouselActionList(UltraCarousel product)
				: base(product)
			{
			}

			/// <summary>
			/// Adds the item that opens the carousel designer.
			/// </summary>
			protected override void CreateActionItems(DesignerActionItemCollection actionItems)
			{
				base.AddActionMethodItem(actionItems, this, "ShowDesigner", SR.GetString("UltraCarouselActionList_M_CarouselDesigner_DisplayName"), base.GetCategory("Designer"), SR.GetString("UltraCarouselActionList_M_CarouselDesigner_Description"));
			}

			/// <summary>
			/// Shows the designer dialog for the target control.
			/// </summary>
			public void ShowDesigner()
			{
				UltraCarouselDesigner ultraCarouselDesigner = this.Designer as UltraCarouselDesigner;

				if (ultraCarouselDesigner != null)
					ultraCarouselDesigner.ShowDesigner(this, EventArgs.Empty);
			}
		}

		#endregion // UltraCarouselActionList class
	}

	#endregion // UltraCarouselDesigner class
}
