using DalviTro.Helper;
using DalviTro.Model;
using Plugin.LocalNotification;
using Plugin.Media;
using System;
using Xamarin.Forms;
using static DalviTro.APIServices;

namespace DalviTro.Views
{
	public partial class AboutPage : ContentPage
	{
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
	public class Person
	{
		public string consumerNo { get; set; }
		public string consumerName { get; set; }
		public string ConsumerType { get; set; }
		public string cname { get; set; }
		public string image { get; set; }
	}
	public class ClassBanner
	{
		public string bannerURL { get; set; }
	}
	public class billingDetails
	{
		
		public String cons_no { get; set; }
		public String name { get; set; }
		public String hp_kv { get; set; }
		public String sd { get; set; }
		public String bill_date { get; set; }
		public String due_date { get; set; }
		public String reading_diff_active { get; set; }
		public String total_amt_due { get; set; }

	}
}
