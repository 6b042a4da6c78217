/*
 * The dashboard page's carousel item template, plus the JSON shapes read for the account list and
 * the banners.
 */
using System;
using Xamarin.Forms;

namespace DalviTro.Views
{
	public partial class AboutPage : ContentPage
	{
        /// <summary>
        /// Each carousel item is a URL string. Binding the image Source to "." uses the item
        /// itself, and Aspect.Fill stretches the image to the frame.
        /// </summary>
        private DataTemplate CreateBannerTemplate()
        {
            return new DataTemplate(() =>
            {
                var bannerImage = new Image
                {
                    Margin = new Thickness(0),
                    Aspect = Aspect.Fill
                };
                Grid.SetRowSpan(bannerImage, 2);
                bannerImage.SetBinding(Image.SourceProperty, ".");

                return new Frame
                {
                    Padding = new Thickness(0),
                    CornerRadius = 2,
                    BorderColor = Color.WhiteSmoke,
                    Content = bannerImage
                };
            });
        }
	}
	/// <summary>
	/// Property names match the keys in the consumer group reply. The account selector displays
	/// consumerName and uses consumerNo as its value.
	/// </summary>
	public class Person
	{
		public string consumerNo { get; set; }
		public string consumerName { get; set; }
		public string ConsumerType { get; set; }
		public string cname { get; set; }
		public string image { get; set; }
	}
	/// <summary>
	/// One element of the banner reply; only the URL is read.
	/// </summary>
	public class ClassBanner
	{
		public string bannerURL { get; set; }
	}
}
