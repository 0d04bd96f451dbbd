/*
 * Keeps a rolling gallery of the latest 32 images for an image window and, while saving is on,
 * writes queued images to disk as BMP files from a background task. AddImageData queues each image
 * for saving when IsSaveImage is true. It first fills 32 placeholder slots in order, then drops
 * the oldest and appends the newest, numbering images from 1 by arrival. The loop started in the
 * constructor discards queued images while saving is off; otherwise it takes them one at a time.
 * Refreshing or clearing resets the gallery and empties the queue.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Dornerix.Common;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.Views;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace QuabeRex.ViewModels
{
    class ImageViewModel : ObservableObject
    {
        ImageViewWindow win;
        private bool isSaveImage = false;
        /// <summary>
        /// Queue between AddImageData, which adds to it, and the background loop, which takes from
        /// it.
        /// </summary>
        BlockingCollection<ImageModel> SavedImages = new BlockingCollection<ImageModel>();
        bool isJpeg = false;

        ObservableCollection<ImageModel> images = new ObservableCollection<ImageModel>();

        /// <summary>
        /// Gallery size, and also the number of placeholders created at start and on refresh.
        /// </summary>
        int maxNum = 32;

        /// <summary>
        /// Images added since the last refresh. Below maxNum it picks the slot to fill; from maxNum
        /// on, the gallery rolls.
        /// </summary>
        int totalNum = 0;

        /// <summary>
        /// Replaced in the constructor by StaticResource.ImagePath.
        /// </summary>
        string savePath = "D:/Images";

        public ImageViewModel(ImageViewWindow imageViewWindow)
        {
            win = imageViewWindow;
            this.SavePath = StaticResource.ImagePath;
            // Placeholders are numbered 0 to 31, while real images are numbered from 1.
            for (int i = 0; i < maxNum; i++)
            {
                Images.Add(new ImageModel() { Index = i });
            }

            // The loop never exits and runs for as long as the process does.
            Task.Run(() =>
            {
                while (true)
                {
                    // While saving is off, queued images are taken and dropped, with a 50 ms pause
                    // when the queue is empty. Images queued just before saving is turned off are
                    // therefore never written.
                    while (!isSaveImage)
                    {
                        if (SavedImages.Count > 0)
                        {
                            SavedImages.Take();
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(50);
                        }
                    }
                    if (SavedImages.Count > 0)
                    {
                        try
                        {
                            // TryTake is used because the queue may have been drained by a refresh
                            // between the count check and this call.
                            if (SavedImages.TryTake(out ImageModel image))
                            {
                                string filePath;
                                if (!Directory.Exists(savePath))
                                {
                                    Directory.CreateDirectory(savePath);
                                }
                                if (!isJpeg)
                                {
                                    // Names files Name_Index.bmp; an image named cam with Index 5
                                    // is written as cam_5.bmp, overwriting any earlier file with
                                    // that name.
                                    filePath = Path.Combine(savePath, image.Name + "_" + image.Index.ToString() + ".bmp");

                                    ControlDisplayHelper.BeginInvokeIfRequired(image.Image, () =>
                                    {
                                        BitmapEncoder encoder = new BmpBitmapEncoder();

                                        encoder.Frames.Add(BitmapFrame.Create(image.Image as BitmapSource));
                                        using (FileStream stream = new FileStream(filePath, FileMode.Create))
                                        {
                                            encoder.Save(stream);
                                        }
                                    });

                                }
                                else
                                {
                                    filePath = Path.Combine(savePath, image.Name + ".Jpeg");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure is logged and the loop continues with the next queued
                            // image.
                            SingleTemplate<NLogHelper>.Instance.Error(ex, "保存图像时错误");
                        }
                    }

                }

            });

        }

        public ObservableCollection<ImageModel> Images { get => images; set { images = value; OnPropertyChanged("Images"); } }
        public bool IsSaveImage
        {
            get
            {
                return isSaveImage;
            }

            set
            {
                isSaveImage = value;
                OnPropertyChanged("IsSaveImage");
            }
        }

        public void AddImageData(ImageModel imageModel)
        {
            if (isSaveImage)
            {
                SavedImages.Add(imageModel);
            }

            // With totalNum 0 the first image gets Index 1 and slot 0; with totalNum 31 it gets
            // Index 32 and slot 31. In this branch totalNum % maxNum equals totalNum.
            if (totalNum < maxNum)
            {
                imageModel.Index = totalNum + 1;
                Images[totalNum % maxNum] = imageModel;

            }
            else
            {
                // From totalNum 32 on, for example Index 33, slot 0 is removed and the image is
                // appended, so the collection stays at 32 items with the oldest first.
                imageModel.Index = totalNum + 1;
                Images.RemoveAt(0);
                Images.Add(imageModel);
            }

            totalNum++;
        }

        private RelayCommand cMDRefreshList;

        public RelayCommand CMDRefreshList
        {
            get
            {
                if (cMDRefreshList == null)
                {
                    cMDRefreshList = new RelayCommand(performCMDRefreshList);
                }
                return cMDRefreshList;
            }
        }

        private void performCMDRefreshList()
        {
            // Resetting totalNum restarts numbering at 1 and puts AddImageData back into fill
            // mode.
            totalNum = 0;
            Images.Clear();
            for (int i = 0; i < maxNum; i++)
            {
                Images.Add(new ImageModel() { Index = i });
            }

            // Drains the save queue without writing anything.
            while (SavedImages.TryTake(out ImageModel image)) { }
        }

        public void ClearImage()
        {
            performCMDRefreshList();
        }

        public string SavePath { get => savePath; set => SetProperty(ref savePath, value); }
    }
}
