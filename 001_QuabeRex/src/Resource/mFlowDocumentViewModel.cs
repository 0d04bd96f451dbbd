/*
 * Holds a title and an image as bindable values; setting Image raises PropertyChanged so bound
 * views refresh.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Windows.Media;


namespace QuabeRex.Resource
{
    class mFlowDocumentViewModel: ObservableObject
    {
        private ImageSource image;
        private String title;
        public mFlowDocumentViewModel()
        { }
        public mFlowDocumentViewModel(String title, ImageSource image)
        {
            // Assigns through the properties, so the Image setter notifies even during
            // construction.
            this.Title = title; this.Image = image;
        }
        public ImageSource Image
        {
            get { return image; }

            set
            {
                image = value;
                // The string must equal the property name exactly, or bindings on Image won't
                // refresh.
                OnPropertyChanged("Image");
            }
        }
        public String Title
        {
            get { return title; }
            set
            {
                title = value;
                
            }
        }
    }
}
