/*
 * Lists the complaints of the selected consumer number as shadowed cards. The constructor builds
 * the list and starts getComplaintList. That method fetches JSON from the service and replaces the
 * list's items. If the request or parsing fails, it shows a long message instead.
 */
using System.Collections.Generic;
using DalviTro.Services;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace DalviTro.Views
{
    public class ComplaintPage : ContentPage
    {
        readonly CollectionView collectionComplaint;

        public ComplaintPage()
        {
            Title = "Complaint";
            BackgroundImageSource = "back_img.jpg";
            // The template runs for each item shown; every label binds by name to a member of that
            // item, so a member the item lacks leaves its label empty.
            collectionComplaint = new CollectionView
            {
                Margin = new Thickness(10),
                ItemTemplate = new DataTemplate(() =>
                {
                    var row = new StackLayout { Padding = new Thickness(10) };
                    row.Children.Add(BoundLabel("complaintNo", 16, Color.Black));
                    row.Children.Add(BoundLabel("complaintDate", 14, Color.DarkGray));
                    row.Children.Add(BoundLabel("complaintCategory", 14, Color.DarkGray));
                    row.Children.Add(BoundLabel("complaintSubCategory", 14, Color.DarkGray));
                    row.Children.Add(BoundLabel("complaintStatus", 14, (Color)Application.Current.Resources["Primary"]));
                    return new Frame { Padding = new Thickness(5), HasShadow = true, Content = row };
                })
            };
            Content = collectionComplaint;
            getComplaintList();
        }

        static Label BoundLabel(string path, double fontSize, Color textColor)
        {
            var label = new Label { FontSize = fontSize, TextColor = textColor };
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// async void lets the constructor start it without waiting; an exception from the request
        /// or from JSON parsing lands in the catch below instead of escaping.
        /// </summary>
        public async void getComplaintList()
        {
            ClassRestHTTP http = new ClassRestHTTP();
            // The consumer number is read when this runs, so a later change of selection needs
            // another call to show the new list.
            Dictionary<string, string> post = new Dictionary<string, string>
            { { "tag", "getComplaintList" }, { "cno", Settings.SelectedConsumerNo } };
            try
            {
                string json = await http.GetConnect(post);
                collectionComplaint.ItemsSource = JsonConvert.DeserializeObject<List<Compaint>>(json);
            }
            catch
            {
                DependencyService.Get<IMessage>().Longtime("Something Wrong while fetching Complaints.");
            }
        }
    }
}
