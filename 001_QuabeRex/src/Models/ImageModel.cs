/*
 * Holds one captured image for display, with its name, capture time and list index, and raises
 * change notifications for binding. The parameterless constructor makes an empty entry with
 * IsShowSkeleton true. The full constructor sets image data and turns the flag off.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Windows.Media;

namespace QuabeRex.Models
{
    class ImageModel : ObservableObject
    {
        public ImageModel(ImageSource image, String name, DateTime getTime)
        {
            Image = image;
            Name = name;
            GetTime = getTime;
            isShowSkeleton = false;
        }

        /// <summary>
        /// Image and Name stay null and GetTime stays default(DateTime) until they are assigned.
        /// </summary>
        public ImageModel()
        {
            isShowSkeleton = true;
        }

        private bool isShowSkeleton;

        public bool IsShowSkeleton
        {
            get { return isShowSkeleton; }
            set { isShowSkeleton = value; OnPropertyChanged(nameof(IsShowSkeleton)); }
        }

        private int index;

        public int Index
        {
            get { return index; }
            set { index = value; OnPropertyChanged(nameof(Index)); }
        }

        private ImageSource image;

        public ImageSource Image
        {
            get { return image; }
            set { image = value; OnPropertyChanged(nameof(Image)); }
        }

        private String name;

        public String Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged(nameof(Name)); }
        }

        private DateTime getTime;

        public DateTime GetTime
        {
            get { return getTime; }
            set { getTime = value; OnPropertyChanged(nameof(GetTime)); }
        }
    }
}
