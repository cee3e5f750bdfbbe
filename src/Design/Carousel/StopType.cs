using System;

namespace Infragistics.Win.Design.Carousel
{
	/// <summary>
	/// The kinds of path stops the carousel designer edits.
	/// </summary>
	[Flags]
	internal enum StopType
	{
		/// <summary>The opacity stops.</summary>
		Opacity = 1,
		/// <summary>The scaling stops.</summary>
		Scaling = 2,
		/// <summary>Both kinds of stops.</summary>
		All = Opacity | Scaling
	}
}
