/*
 * Keeps a HALCON source image, its mirrored or rotated display copy and a rectangular region of
 * interest in step with a HALCON smart window. Changing SourceImage or any of the three
 * mirror/rotate dependency properties runs one shared callback. That callback builds the display
 * image and a matrix (HomMat2D) that maps source coordinates to display coordinates, then redraws
 * the region and overlays, refits the window part and refreshes the pixel readout. ROI editing
 * goes the other way: a HALCON drawing object in display coordinates is mapped back through the
 * inverted matrix into SourceRegion. Listeners are told through CbOnROIChanged.
 */
using HalconDotNet;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// Holds two coordinate systems. SourceRegion, GRegion, NRegion and BRegion are in source-image
    /// pixels, while DisplayImage, DisplayRegion and the three coloured display regions are in the
    /// mirrored or rotated display frame. Several setters draw straight into
    /// view.hSmartWindowControlWPF1, so view must be set (through the HalconObjView constructor)
    /// before any of them run.
    /// </summary>
    public class HalconObjViewModel : DependencyObject, INotifyPropertyChanged
    {
        #region 属性
        /// <summary>
        /// Raises the change notification on the two ROI commands, so that FullROI's condition is
        /// checked again. That condition depends on SourceImage and on the command parameter. It
        /// needs SetROI and FullROI to exist, and only the parameterless constructor chain creates
        /// them.
        /// </summary>
        public void NotifyCMDs()
        {
            SetROI.OnCanExecuteChanged(null);
            FullROI.OnCanExecuteChanged(null);
        }

        /// <summary>
        /// CbOnSourceImageChanging fires at the start of every run of OnSourceImageChanged.
        /// CbOnSourceImageChanged fires at the end, with a new HImage wrapping the final display
        /// image, and only if that image is initialized.
        /// </summary>
        public event Action CbOnSourceImageChanging;
        public event Action<HImage> CbOnSourceImageChanged;
        /// <summary>
        /// Arguments are column1, row1, column2, row2 of the ROI bounding box in source
        /// coordinates, then a flag. The flag is true only when setFullROI reports the whole image,
        /// and false for drag, resize or UpdataROI edits.
        /// </summary>
        public event Action<double, double, double, double, bool> CbOnROIChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The image actually shown. It is SourceImage after any mirroring or rotation, so its size
        /// can differ from the source when rotated.
        /// </summary>
        private HObject _displayImage;
        private HObject _displayRegion;
        /// <summary>
        /// ROI in source-image coordinates; the display version is derived from it with HomMat2D,
        /// and edits are mapped back into it with the inverse.
        /// </summary>
        private HObject _sourceRegion;
        private HObject _gooddisplayRegion;
        private HObject _normaldisplayRegion;
        private HObject _baddisplayRegion;

        /// <summary>
        /// False while a HALCON drawing object is attached for ROI editing. While false, image
        /// changes leave DisplayRegion alone, so the rectangle being edited is not overwritten.
        /// </summary>
        private bool isNotOnDrawingROI = true;
        private bool isOnEditing = false;
        private bool isOnDrawing = false;

        private ImageSize _imageSize;
        /// <summary>
        /// True once the window part has been fitted to a window with a non-zero actual size. While
        /// false, ImageSize refits even when the size has not changed.
        /// </summary>
        private bool _imagePartFitted;

        private PointF _curPositation;

        private int _imageChannels;

        private float[] _pixelValues;
        /// <summary>
        /// Source-to-display affine matrix. It is rebuilt from identity on every image change, in
        /// the order horizontal mirror, vertical mirror, rotation.
        /// </summary>
        public HHomMat2D HomMat2D;
        /// <summary>
        /// When true, DisplayRegion is replaced by the part of the image domain outside the ROI, so
        /// the area excluded by the ROI is outlined instead.
        /// </summary>
        private bool isreverseDisplayROI = false;
        public bool IsNotOnDrawingROI
        {
            get => isNotOnDrawingROI;
            set
            {
                isNotOnDrawingROI = value;
                RaisePropertyChanged("IsNotOnDrawingROI");
            }
        }

        public bool IsOnEditing
        {
            get => isOnEditing;
            set
            {
                isOnEditing = value;
                RaisePropertyChanged("IsOnEditing");
            }
        }

        public bool IsOnDrawing
        {
            get => isOnDrawing; set
            {
                isOnDrawing = value;
                RaisePropertyChanged("IsOnDrawing");
            }
        }

        /// <summary>
        /// 显示图像
        /// </summary>
        public HObject DisplayImage
        {
            get
            {
                return _displayImage;
            }
            set
            {
                _displayImage = value;
                // Draws the new image at once without clearing the window, so it lands on top of
                // whatever was drawn before.
                view.hSmartWindowControlWPF1.HalconWindow.DispObj(_displayImage);
                RaisePropertyChanged("DisplayImage");
            }
        }
        /// <summary>
        /// 显示区域
        /// </summary>
        public HObject DisplayRegion
        {
            get
            {
                return _displayRegion;
            }
            set
            {
                _displayRegion = value;

                // Every assignment clears the window and redraws the display image with the new
                // region as an orange outline. Anything drawn earlier is therefore wiped,
                // including the good/normal/bad overlays, so those must be set after this
                // property.
                view.hSmartWindowControlWPF1.HalconWindow.SetDraw("margin");
                view.hSmartWindowControlWPF1.HalconWindow.SetColor("orange");
                view.hSmartWindowControlWPF1.HalconWindow.SetLineStyle(10);
                view.hSmartWindowControlWPF1.HalconWindow.ClearWindow();
                view.hSmartWindowControlWPF1.HalconWindow.DispObj(_displayImage);
                view.hSmartWindowControlWPF1.HalconWindow.DispObj(_displayRegion);
                RaisePropertyChanged("DisplayRegion");
            }
        }
        /// <summary>
        /// 原始区域
        /// </summary>
        public HObject SourceRegion
        {
            get
            {
                return _sourceRegion;
            }
            set
            {
                _sourceRegion = value;
                RaisePropertyChanged("SourceRegion");
            }
        }

        /// <summary>
        /// 显示区域
        /// </summary>
        public HObject GoodDisplayRegion
        {
            get
            {
                return _gooddisplayRegion;
            }
            set
            {
                _gooddisplayRegion = value;

                // Overlay drawn on top of the current window content with no clear. It uses a
                // width of 3 in green; the yellow and red setters below follow the same pattern.
                view.hSmartWindowControlWPF1.HalconWindow.SetLineWidth(3);
                // An empty tuple sets a solid line style, replacing the style the DisplayRegion
                // setter leaves in the window.
                view.hSmartWindowControlWPF1.HalconWindow.SetLineStyle(new HTuple());

                view.hSmartWindowControlWPF1.HalconWindow.SetColor("green");

                view.hSmartWindowControlWPF1.HalconWindow.DispObj(_gooddisplayRegion);
                RaisePropertyChanged("GoodDisplayRegion");
            }
        }


        /// <summary>
        /// 显示区域
        /// </summary>
        public HObject NormalDisplayRegion
        {
            get
            {
                return _normaldisplayRegion;
            }
            set
            {
                _normaldisplayRegion = value;

                view.hSmartWindowControlWPF1.HalconWindow.SetLineWidth(3);
                view.hSmartWindowControlWPF1.HalconWindow.SetLineStyle(new HTuple());

                view.hSmartWindowControlWPF1.HalconWindow.SetColor("yellow");

                view.hSmartWindowControlWPF1.HalconWindow.DispObj(_normaldisplayRegion);
                RaisePropertyChanged("NormalDisplayRegion");
            }
        }


        /// <summary>
        /// 显示区域
        /// </summary>
        public HObject BadDisplayRegion
        {
            get
            {
                return _baddisplayRegion;
            }
            set
            {
                _baddisplayRegion = value;

                view.hSmartWindowControlWPF1.HalconWindow.SetLineWidth(3);
                view.hSmartWindowControlWPF1.HalconWindow.SetLineStyle(new HTuple());

                view.hSmartWindowControlWPF1.HalconWindow.SetColor("red");

                view.hSmartWindowControlWPF1.HalconWindow.DispObj(_baddisplayRegion);
                RaisePropertyChanged("BadDisplayRegion");
            }
        }
        /// <summary>
        /// Overlay inputs in source coordinates. When any transform is active they are converted to
        /// XLD contours before being mapped, so they must be valid contour objects.
        /// </summary>
        public HObject GRegion { get; set; }
        public HObject NRegion { get; set; }

        public HObject BRegion { get; set; }

        /// <summary>
        /// 图像尺寸
        /// </summary>
        public ImageSize ImageSize
        {
            get
            {
                return _imageSize;
            }
            set
            {
                // Skips refitting when the part was already fitted for an image of the same height
                // and width. A new frame of equal size therefore keeps the current part.
                if (_imagePartFitted && _imageSize != null && _imageSize.Height == value.Height && _imageSize.Width == value.Width)
                {
                    return;
                }
                _imageSize = value;

                int Height = _imageSize.Height;
                int Width = _imageSize.Width;
                var HtHeight = view.hSmartWindowControlWPF1.ActualHeight;
                var HtWidth = view.hSmartWindowControlWPF1.ActualWidth;
                // A window that has not been laid out reports zero size. In that case the part is
                // left as is and the flag stays false, so the next assignment tries again.
                _imagePartFitted = HtHeight > 0 && HtWidth > 0;
                if (!_imagePartFitted)
                {
                    RaisePropertyChanged("ImageSize");
                    return;
                }
                // Image relatively taller than the window, so the full height is shown and columns
                // are padded on both sides. Example: image 1000 high and 500 wide, window 300 by
                // 400. b = (500 − 400/300·1000)/2 ≈ −416.67 and c = −418, so the columns run from
                // −418 to 917: 1336 wide for 1000 rows, about the window's 4:3.
                if (Height * 1.0 / Width >= HtHeight / HtWidth)
                {
                    double b = (Width * 1.0 - (HtWidth / HtHeight) * Height) / 2;
                    double c = Math.Floor(b) - 1;
                    view.hSmartWindowControlWPF1.HalconWindow.SetPart(0, c, Height - 1, Width - c - 1);
                }
                else
                {
                    // Image relatively wider, so rows are padded instead. Example: image 500 high
                    // and 1000 wide, window 300 by 400. b = (500 − 0.75·1000)/2 = −125 and c =
                    // −126, so the rows run from −126 to 625: 752 rows by 1000 columns, matching
                    // 0.75.
                    double b = (Height * 1.0 - HtHeight / HtWidth * Width) / 2;
                    double c = Math.Floor(b) - 1;
                    view.hSmartWindowControlWPF1.HalconWindow.SetPart(c, 0, Height - c - 1, Width - 1);
                }
                RaisePropertyChanged("ImageSize");
            }
        }

        public void UpdataImagePart()
        {
            // Refits the part with the same arithmetic as the ImageSize setter, but only when the
            // auto-resize checkbox is ticked and only for a window with non-zero size. It then
            // lets the view react through UpdataPart. It relies on _imageSize having been set
            // first.
            if (view.cbx_AutoResize.IsChecked != true)
            {
                return;
            }
            int Height = _imageSize.Height;
            int Width = _imageSize.Width;
            var HtHeight = view.hSmartWindowControlWPF1.ActualHeight;
            var HtWidth = view.hSmartWindowControlWPF1.ActualWidth;
            if (HtHeight > 0 && HtWidth > 0)
            {
                if (Height * 1.0 / Width >= HtHeight / HtWidth)
                {
                    double b = (Width * 1.0 - (HtWidth / HtHeight) * Height) / 2;
                    double c = Math.Floor(b) - 1;
                    view.hSmartWindowControlWPF1.HalconWindow.SetPart(0, c, Height - 1, Width - c - 1);
                    view.UpdataPart();
                }
                else
                {
                    double b = (Height * 1.0 - HtHeight / HtWidth * Width) / 2;
                    double c = Math.Floor(b) - 1;
                    view.hSmartWindowControlWPF1.HalconWindow.SetPart(c, 0, Height - c - 1, Width - 1);
                    view.UpdataPart();
                }
            }
        }

        /// <summary>
        /// 鼠标当前位置
        /// </summary>
        public PointF CurPositation
        {
            get
            {
                return _curPositation;
            }
            set
            {
                _curPositation = value;
                RaisePropertyChanged("CurPositation");
            }
        }

        public void RefreshPixelValue()
        {
            try
            {
                // Reads the grey values under CurPositation, where Y is the row and X the column.
                // PixelValues is left unchanged when the point is outside the image domain, and
                // any HALCON error is swallowed.
                if (DisplayImage != null && DisplayImage.IsInitialized())
                {
                    double row = CurPositation.Y;
                    double column = CurPositation.X;

                    // number is 1 when the point lies inside the image's domain, which keeps
                    // GetGrayval from being asked for a pixel outside it.
                    HOperatorSet.TestRegionPoint(DisplayImage, row, column, out HTuple number);

                    if (number.I == 1)
                    {
                        HOperatorSet.GetGrayval(DisplayImage, row, column, out HTuple pixel);
                        PixelValues = pixel.ToFArr();
                    }
                    else
                    {
                    }
                }
            }
            catch
            {

            }
        }

        public int ImageChannels
        {
            get => _imageChannels; set
            {
                _imageChannels = value;
                RaisePropertyChanged("ImageChannels");
            }
        }

        public float[] PixelValues
        {
            get
            {
                return _pixelValues;
            }
            set
            {
                _pixelValues = value;
                RaisePropertyChanged("PixelValues");
            }
        }

        #endregion

        /// <summary>
        /// 对图像进行赋值，所使用的锁
        /// </summary>
        private object image_lock = new object();
        private object obj_lock = new object();
        /// <summary>
        /// Only stores the given load command; the other commands and view stay unset with this
        /// constructor.
        /// </summary>
        public HalconObjViewModel(HalconObjViewerCommand loadImage)
        {
            LoadImage = loadImage;
        }

        /// <summary>
        /// 输入源文件
        /// </summary>
        public HObject SourceImage
        {
            // Dependency property, so it must be set on the dispatcher thread; CameraImageChanged
            // marshals there.
            get { return (HObject)GetValue(SourceImageProperty); }
            set { SetValue(SourceImageProperty, value); }
        }

        public bool IsHorizonMirror
        {
            get { return (bool)GetValue(IsHorizonMirrorProperty); }
            set { SetValue(IsHorizonMirrorProperty, value); }
        }

        public bool IsVerticalMirror
        {
            get { return (bool)GetValue(IsVerticalMirrorProperty); }
            set { SetValue(IsVerticalMirrorProperty, value); }
        }

        public bool IsRotate
        {
            get { return (bool)GetValue(IsRotateProperty); }
            set { SetValue(IsRotateProperty, value); }
        }

        public bool IsreverseDisplayROI
        {
            get => isreverseDisplayROI; set
            {
                isreverseDisplayROI = value;
                RaisePropertyChanged("IsreverseDisplayROI");
            }
        }

        /// <summary>
        /// All four dependency properties share OnSourceImageChanged. Flipping a mirror or rotate
        /// flag therefore rebuilds the display image, matrix and regions exactly as a new image
        /// does.
        /// </summary>
        public static readonly DependencyProperty IsHorizonMirrorProperty = DependencyProperty.Register
         ("IsHorizonMirror", typeof(bool), typeof(HalconObjViewModel),
          new PropertyMetadata(false, OnSourceImageChanged));

        public static readonly DependencyProperty IsVerticalMirrorProperty = DependencyProperty.Register
         ("IsVerticalMirror", typeof(bool), typeof(HalconObjViewModel),
          new PropertyMetadata(false, OnSourceImageChanged));

        public static readonly DependencyProperty IsRotateProperty = DependencyProperty.Register
         ("IsRotate", typeof(bool), typeof(HalconObjViewModel),
          new PropertyMetadata(false, OnSourceImageChanged));

        public static readonly DependencyProperty SourceImageProperty = DependencyProperty.Register
            (nameof(SourceImage), typeof(HObject), typeof(HalconObjViewModel),
            new PropertyMetadata(null, OnSourceImageChanged));

        /// <summary>
        /// Rebuilds the whole display pipeline from the current SourceImage and flags. The order
        /// matters: the display image and matrix come first, then the ROI and overlays
        /// (DisplayRegion before the coloured ones, since it clears the window), then the size and
        /// part fitting, channel count, optional inversion and pixel readout.
        /// </summary>
        private static void OnSourceImageChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var viewmodel = (obj as HalconObjViewModel);
            viewmodel.CbOnSourceImageChanging?.Invoke();
            if (viewmodel != null)
            {
                if (e.Property.Name == "SourceImage")
                {
                    viewmodel.SourceImage = (HObject)e.NewValue;
                }

                if (e.Property.Name == "IsHorizonMirror")
                {
                    viewmodel.IsHorizonMirror = (bool)e.NewValue;
                }
                if (e.Property.Name == "IsVerticalMirror")
                {
                    viewmodel.IsVerticalMirror = (bool)e.NewValue;
                }
                if (e.Property.Name == "IsRotate")
                {
                    viewmodel.IsRotate = (bool)e.NewValue;
                }
                if (viewmodel.SourceImage != null && viewmodel.SourceImage.IsInitialized())
                {
                    // Starts from the untransformed source; each enabled transform below replaces
                    // DisplayImage, and every assignment redraws the window.
                    viewmodel.DisplayImage = viewmodel.SourceImage;

                    // Reset to identity so transforms from the previous image or flags do not
                    // accumulate.
                    viewmodel.HomMat2D = new HHomMat2D();
                    // With no usable ROI (missing, uninitialized or of zero area), it defaults to
                    // the full domain of the source image.
                    if (viewmodel.SourceRegion == null || !viewmodel.SourceRegion.IsInitialized() || new HRegion(viewmodel.SourceRegion).Area == 0)
                    {
                        viewmodel.SourceRegion = new HImage(viewmodel.SourceImage).FullDomain().GetDomain();
                    }
                    if (viewmodel.IsHorizonMirror)
                    {
                        //水平镜像
                        HOperatorSet.MirrorImage(viewmodel.DisplayImage, out HObject ho_ImageMirror, "column");
                        // Width and height are read from the image before this step. Mirroring
                        // keeps the size, so they equal the source size here.
                        HOperatorSet.GetImageSize(viewmodel.DisplayImage, out HTuple width, out HTuple height);
                        viewmodel.DisplayImage = ho_ImageMirror;
                        // Reflects about the vertical line column = width/2, through (0, width/2)
                        // and (height, width/2), matching the column mirror of the image.
                        viewmodel.HomMat2D = viewmodel.HomMat2D.HomMat2dReflect(0, width / 2, height, width / 2);
                    }
                    if (viewmodel.IsVerticalMirror)
                    {
                        //垂直镜像
                        HOperatorSet.MirrorImage(viewmodel.DisplayImage, out HObject ho_ImageMirror, "row");
                        HOperatorSet.GetImageSize(viewmodel.DisplayImage, out HTuple width, out HTuple height);
                        viewmodel.DisplayImage = ho_ImageMirror;
                        // Reflects about the horizontal line row = height/2, matching the row
                        // mirror.
                        viewmodel.HomMat2D = viewmodel.HomMat2D.HomMat2dReflect(height / 2, 0, height / 2, width);
                    }

                    if (viewmodel.IsRotate)
                    {
                        //旋转90
                        HOperatorSet.RotateImage(viewmodel.DisplayImage, out HObject ho_ImageMirror, 90, "constant");
                        // Size is read before rotating, so height and width are the pre-rotation
                        // values used by the matrix below.
                        HOperatorSet.GetImageSize(viewmodel.DisplayImage, out HTuple width, out HTuple height);
                        viewmodel.DisplayImage = ho_ImageMirror;
                        // Rotates by about π/2 (90°) around the centre of the unrotated image.
                        viewmodel.HomMat2D = viewmodel.HomMat2D.HomMat2dRotate(new HTuple(1.5707963), height / 2, width / 2);
                        // The rotated image has height and width swapped. This shift moves the old
                        // centre (height/2, width/2) to (width/2, height/2), the centre of the
                        // rotated image.
                        viewmodel.HomMat2D = viewmodel.HomMat2D.HomMat2dTranslate(width / 2 - height / 2, height / 2 - width / 2);
                    }

                    if (viewmodel.IsHorizonMirror == true || viewmodel.IsVerticalMirror == true || viewmodel.IsRotate == true)
                    {
                        // Skipped while a drawing object is attached, so the rectangle being
                        // edited keeps its display region.
                        if (viewmodel.IsNotOnDrawingROI)
                        {
                            viewmodel.DisplayRegion = viewmodel.HomMat2D.AffineTransRegion(new HRegion(viewmodel.SourceRegion), "nearest_neighbor");
                        }

                        try
                        {
                            if (viewmodel.GRegion != null && viewmodel.GRegion.IsInitialized())
                                viewmodel.GoodDisplayRegion = viewmodel.HomMat2D.AffineTransContourXld(new HXLDCont(viewmodel.GRegion));
                            if (viewmodel.NRegion != null && viewmodel.NRegion.IsInitialized())
                                viewmodel.NormalDisplayRegion = viewmodel.HomMat2D.AffineTransContourXld(new HXLDCont(viewmodel.NRegion));
                            if (viewmodel.BRegion != null && viewmodel.BRegion.IsInitialized())
                                viewmodel.BadDisplayRegion = viewmodel.HomMat2D.AffineTransContourXld(new HXLDCont(viewmodel.BRegion));
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        // With no transform the display and source frames coincide, so the regions
                        // are used as they are.
                        if (viewmodel.IsNotOnDrawingROI)
                            viewmodel.DisplayRegion = new HRegion(viewmodel.SourceRegion);

                        if (viewmodel.GRegion != null && viewmodel.GRegion.IsInitialized()) viewmodel.GoodDisplayRegion = viewmodel.GRegion;
                        if (viewmodel.NRegion != null && viewmodel.NRegion.IsInitialized()) viewmodel.NormalDisplayRegion = viewmodel.NRegion;
                        if (viewmodel.BRegion != null && viewmodel.BRegion.IsInitialized()) viewmodel.BadDisplayRegion = viewmodel.BRegion;
                    }
                    HTuple imageWidth = new HTuple();
                    HTuple imageheight = new HTuple();
                    HOperatorSet.GetImageSize(viewmodel.DisplayImage, out imageWidth, out imageheight);


                    // After a 90° rotation the display size differs from the source, so it is read
                    // from DisplayImage.
                    viewmodel.ImageSize = new ImageSize(imageWidth, imageheight);
                    // Runs after the ImageSize setter, so with auto-resize ticked every image is
                    // refitted even when the setter skipped it for an unchanged size.
                    viewmodel.UpdataImagePart();

                    HOperatorSet.CountChannels(viewmodel.DisplayImage, out HTuple channels);
                    viewmodel.ImageChannels = channels;
                    // Inverts only when not editing, because the edit callbacks apply their own
                    // inversion while a drawing object is attached.
                    if (viewmodel.isreverseDisplayROI && viewmodel.IsNotOnDrawingROI)
                    {
                        HOperatorSet.Difference(viewmodel.DisplayImage, viewmodel.DisplayRegion, out HObject new_regionInvert);
                        viewmodel.DisplayRegion = new_regionInvert;
                    }
                    // Sized to the channel count so the readout always has one slot per channel,
                    // even if the cursor is outside the image.
                    viewmodel.PixelValues = new float[viewmodel.ImageChannels];
                    viewmodel.RefreshPixelValue();
                }
            }

            if (viewmodel.DisplayImage != null && viewmodel.DisplayImage.IsInitialized())
                viewmodel.CbOnSourceImageChanged?.Invoke(new HImage(viewmodel.DisplayImage));
        }

        /// <summary>
        /// 图像发生改变
        /// </summary>
        /// <param name="hObject"></param>
        /// <param name="isHorizon"></param>
        /// <param name="isVertical"></param>
        /// <param name="isRotate"></param>
        public void CameraImageChanged(HImage hObject, bool isHorizon, bool isVertical, bool isRotate)
        {
            // Marshals to the dispatcher thread, which SetValue on this DependencyObject requires.
            // Invoke is synchronous, so the caller waits until the whole OnSourceImageChanged
            // chain has run.
            this.Dispatcher.Invoke(() => {
                lock (image_lock)
                {
                    SourceImage = hObject;
                }
            });


        }

        #region 构造函数



        /// <summary>
        /// 加载图像命令
        /// </summary>
        public HalconObjViewerCommand LoadImage { get; private set; }

        /// <summary>
        /// 保存源图像命令
        /// </summary>
        public HalconObjViewerCommand SaveImage { get; private set; }

        /// <summary>
        /// 保存窗口显示图像命令
        /// </summary>
        public HalconObjViewerCommand SaveDumpWindowImage { get; private set; }

        /// <summary>
        /// 设置ROI
        /// </summary>
        public HalconObjViewerCommand SetROI { get; private set; }

        /// <summary>
        /// 全图ROI
        /// </summary>
        public HalconObjViewerCommand FullROI { get; private set; }

        /// <summary>
        /// 绘制ROI
        /// </summary>
        public HalconObjViewerCommand DrawROI { get; private set; }

        /// <summary>
        /// 结束绘制
        /// </summary>
        public HalconObjViewerCommand EndROI { get; private set; }

        /// <summary>
        /// Creates every command. SaveDumpWindowImage and FullROI are enabled only with a non-null
        /// parameter, and FullROI also needs a SourceImage.
        /// </summary>
        public HalconObjViewModel()
        {
            LoadImage = new HalconObjViewerCommand(loadImageFun);
            SaveImage = new HalconObjViewerCommand(saveImageFun, canExecuteSaveImage);
            SaveDumpWindowImage = new HalconObjViewerCommand(saveDumpWindowImage, obj => { return obj != null; });
            SetROI = new HalconObjViewerCommand(setROI);
            FullROI = new HalconObjViewerCommand(setFullROI, obj => { return SourceImage != null && obj != null; });
            DrawROI = new HalconObjViewerCommand(drawROI);
            EndROI = new HalconObjViewerCommand(endDrawROI);
            // The drag/resize callback delegate is created once and stored, so the same instance
            // is registered on every drawing object setROI creates.
            cb = new HDrawingObject.HDrawingObjectCallbackClass(cbResizeMoveROI);
        }

        /// <summary>
        /// Resets the ROI to the whole source image. The parameter is expected to be the HALCON
        /// smart window. Any exception is swallowed.
        /// </summary>
        private void setFullROI(object obj)
        {
            if (SourceImage == null || !SourceImage.IsInitialized())
            {
                return;
            }
            try
            {
                HSmartWindowControlWPF window = obj as HSmartWindowControlWPF;

                // Rebuilds the source-to-display matrix in the same order as OnSourceImageChanged,
                // so the mapped rectangle lines up with the shown image.
                HOperatorSet.GetImageSize(SourceImage, out HTuple width, out HTuple height);
                HTuple Width, Height;
                HHomMat2D homMat2D = new HHomMat2D();
                if (IsHorizonMirror)
                {
                    //水平镜像
                    Width = width;
                    Height = height;
                    homMat2D = homMat2D.HomMat2dReflect(0, Width / 2, Height, Width / 2);
                }
                if (IsVerticalMirror)
                {
                    //垂直镜像
                    Width = width;
                    Height = height;
                    homMat2D = homMat2D.HomMat2dReflect(Height / 2, 0, Height / 2, Width);
                }

                if (IsRotate)
                {
                    //旋转90
                    Width = width;
                    Height = height;
                    homMat2D = homMat2D.HomMat2dRotate(new HTuple(1.5707963), Height / 2, Width / 2);
                    homMat2D = homMat2D.HomMat2dTranslate(Width / 2 - Height / 2, Height / 2 - Width / 2);
                }

                // Stored in source coordinates: rows 0 to height−1 and columns 0 to width−1.
                SourceRegion = new HRegion(0, 0, height - 1, width - 1);
                // Reports column1, row1, column2, row2 with the flag true to mark a full-image
                // ROI.
                CbOnROIChanged?.Invoke(0, 0, width - 1, height - 1, true);
                DisplayRegion = new HRegion(0, 0, height - 1, width - 1).AffineTransRegion(homMat2D, "nearest_neighbor");

                if (isreverseDisplayROI)
                {
                    HOperatorSet.Difference(DisplayImage, DisplayRegion, out HObject new_regionInvert);
                    DisplayRegion = new_regionInvert;
                }

                // The bounding box of the full image in display coordinates. While editing, the
                // attached rectangle is moved to it so the drawing object agrees with the new ROI.
                new HRegion(0, 0, height - 1, width - 1).AffineTransRegion(homMat2D, "nearest_neighbor").SmallestRectangle1(out HTuple r1, out HTuple c1, out HTuple r2, out HTuple c2);
                if (!isNotOnDrawingROI)
                {
                    hDrawing.SetDrawingObjectParams(new HTuple(new string[] { "row1", "column1", "row2", "column2" }), new HTuple(new HTuple[] { r1, c1, r2, c2 }));
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The drawing object attached during ROI editing. It is replaced by each setROI call and
        /// disposed by DetachROI.
        /// </summary>
        HDrawingObject hDrawing;
        HDrawingObject.HDrawingObjectCallbackClass cb;
        HalconObjView view;
        /// <summary>
        /// The constructor used with a view: commands come from the parameterless constructor, and
        /// the view is needed by every drawing setter.
        /// </summary>
        public HalconObjViewModel(HalconObjView halconObjView) : this()
        {
            view = halconObjView;
        }

        private string tips;
        /// <summary>
        /// 提示
        /// </summary>
        public string Tips
        {
            get
            {
                return tips;
            }
            set
            {
                tips = value;
                RaisePropertyChanged("Tips");
            }
        }

        /// <summary>
        /// Takes a rectangle in display coordinates, shows it, then maps it through the inverse
        /// matrix into SourceRegion. Listeners are sent that region's bounding box in source
        /// coordinates.
        /// </summary>
        public void UpdataROI(double r1, double c1, double r2, double c2)
        {
            HOperatorSet.GenRectangle1(out HObject ObjectSelected, r1, c1, r2, c2);
            DisplayRegion = new HRegion(ObjectSelected);

            HOperatorSet.GetImageSize(SourceImage, out HTuple width, out HTuple height);
            HTuple Width, Height;
            HHomMat2D homMat2D = new HHomMat2D();
            if (IsHorizonMirror)
            {
                //水平镜像
                Width = width;
                Height = height;
                homMat2D = homMat2D.HomMat2dReflect(0, Width / 2, Height, Width / 2);
            }
            if (IsVerticalMirror)
            {
                //垂直镜像
                Width = width;
                Height = height;
                homMat2D = homMat2D.HomMat2dReflect(Height / 2, 0, Height / 2, Width);
            }

            if (IsRotate)
            {
                //旋转90
                Width = width;
                Height = height;
                homMat2D = homMat2D.HomMat2dRotate(new HTuple(1.5707963), Height / 2, Width / 2);
                homMat2D = homMat2D.HomMat2dTranslate(Width / 2 - Height / 2, Height / 2 - Width / 2);
            }


            // The inverse matrix takes display pixels back to source pixels. Example: with only a
            // horizontal mirror on a 200-wide image, display column 10 maps back to column 190.
            SourceRegion = new HRegion(DisplayRegion).AffineTransRegion(homMat2D.HomMat2dInvert(), "nearest_neighbor");
            new HRegion(SourceRegion).SmallestRectangle1(out HTuple row1, out HTuple column1, out HTuple row2, out HTuple column2);

            // Arguments are column first, as CbOnROIChanged expects.
            CbOnROIChanged?.Invoke(column1, row1, column2, row2, false);
            if (isreverseDisplayROI && !IsNotOnDrawingROI)
            {
                HOperatorSet.Difference(DisplayImage, DisplayRegion, out HObject new_regionInvert);
                DisplayRegion = new_regionInvert;
            }
        }

        /// <summary>
        /// Starts interactive ROI editing. It places a HALCON rectangle drawing object over the
        /// current ROI in display coordinates and attaches it to the window passed as the
        /// parameter. With no initialized image it only clears IsOnEditing.
        /// </summary>
        private void setROI(object obj)
        {
            if (SourceImage == null || !SourceImage.IsInitialized())
            {
                IsOnEditing = false;
                return;
            }
            try
            {
                Tips = Resource.StaticResource.GetAppResourceByKey("ImageDisplay_tip1");
                HSmartWindowControlWPF window = obj as HSmartWindowControlWPF;

                HOperatorSet.GetImageSize(SourceImage, out HTuple width, out HTuple height);
                HTuple Width, Height;
                HHomMat2D homMat2D = new HHomMat2D();
                if (IsHorizonMirror)
                {
                    //水平镜像
                    Width = width;
                    Height = height;
                    homMat2D = homMat2D.HomMat2dReflect(0, Width / 2, Height, Width / 2);
                }
                if (IsVerticalMirror)
                {
                    //垂直镜像
                    Width = width;
                    Height = height;
                    homMat2D = homMat2D.HomMat2dReflect(Height / 2, 0, Height / 2, Width);
                }

                if (IsRotate)
                {
                    //旋转90
                    Width = width;
                    Height = height;
                    homMat2D = homMat2D.HomMat2dRotate(new HTuple(1.5707963), Height / 2, Width / 2);
                    homMat2D = homMat2D.HomMat2dTranslate(Width / 2 - Height / 2, Height / 2 - Width / 2);
                }

                // A rectangle drawing object can only be axis-aligned, so the transformed ROI is
                // reduced to its bounding box.
                new HRegion(SourceRegion).AffineTransRegion(homMat2D, "nearest_neighbor").SmallestRectangle1(out HTuple r1, out HTuple c1, out HTuple r2, out HTuple c2);

                hDrawing = new HDrawingObject();
                hDrawing.CreateDrawingObjectRectangle1(r1, c1, r2, c2);
                // Both resize and drag go to cbResizeMoveROI, which keeps SourceRegion in step
                // with the rectangle.
                hDrawing.OnResize(cb);
                hDrawing.OnDrag(cb);
                // Shares obj_lock with cbResizeMoveROI, so the callback cannot handle the object
                // while it is being attached.
                lock (obj_lock)
                {
                    HOperatorSet.AttachDrawingObjectToWindow((HTuple)window.HalconWindow, (HTuple)hDrawing);
                }
                // From now on image changes leave DisplayRegion to the drawing object.
                IsNotOnDrawingROI = false;                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 绘制ROI
        /// </summary>
        /// <param name="obj"></param>
        private void drawROI(object obj)
        {
            // Starts freehand drawing on the view's canvas and shows a hint. With no initialized
            // image it only clears IsOnDrawing.
            if (SourceImage == null || !SourceImage.IsInitialized())
            {
                IsOnDrawing = false;
                return;
            }

            view.Canvas.Visibility = Visibility.Visible;
            Tips = Resource.StaticResource.GetAppResourceByKey("ImageDisplay_tip2");
        }

        public void endDrawROI(object obj)
        {
            // Finishing the drawing is left entirely to the view.
            view.EndDraw();
        }

        /// <summary>
        /// Stores a rectangle given directly in source coordinates. Nothing is redrawn and
        /// CbOnROIChanged is not raised, so the display picks it up on the next image change.
        /// </summary>
        public void setSourceROI(double r1, double c1, double r2, double c2)
        {
            HOperatorSet.GetImageSize(SourceImage, out HTuple width, out HTuple height);
            HTuple Width, Height;
            HHomMat2D homMat2D = new HHomMat2D();
            if (IsHorizonMirror)
            {
                //水平镜像
                Width = width;
                Height = height;
                homMat2D = homMat2D.HomMat2dReflect(0, Width / 2, Height, Width / 2);
            }
            if (IsVerticalMirror)
            {
                //垂直镜像
                Width = width;
                Height = height;
                homMat2D = homMat2D.HomMat2dReflect(Height / 2, 0, Height / 2, Width);
            }

            if (IsRotate)
            {
                //旋转90
                Width = width;
                Height = height;
                homMat2D = homMat2D.HomMat2dRotate(new HTuple(1.5707963), Height / 2, Width / 2);
                homMat2D = homMat2D.HomMat2dTranslate(Width / 2 - Height / 2, Height / 2 - Width / 2);
            }

            // HRegion with four values builds an axis-aligned rectangle from row1, column1, row2,
            // column2.
            SourceRegion = new HRegion(r1, c1, r2, c2);

        }
        /// <summary>
        /// Ends ROI editing: detaches the drawing object from the given window, disposes it and
        /// restores the non-editing flags. It does nothing without a drawing object or window, and
        /// ignores errors.
        /// </summary>
        public void DetachROI(object obj)
        {
            try
            {
                if (hDrawing == null || obj == null)
                {
                    return;
                }

                HSmartWindowControlWPF window = obj as HSmartWindowControlWPF;
                HOperatorSet.DetachDrawingObjectFromWindow((HTuple)window.HalconWindow, (HTuple)hDrawing);
                hDrawing.Dispose();
                IsNotOnDrawingROI = true;
                IsOnEditing = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// HALCON calls this on every drag or resize of the rectangle. It follows the same
        /// display-to-source path as UpdataROI, under obj_lock so it does not overlap with
        /// attaching.
        /// </summary>
        private void cbResizeMoveROI(HDrawingObject drawid, HWindow window, string type)
        {
            lock (obj_lock)
            {
                // The current rectangle as a region in display coordinates.
                HObject ho_Rectangle = drawid.GetDrawingObjectIconic();
                DisplayRegion = new HRegion(ho_Rectangle);


                HOperatorSet.GetImageSize(SourceImage, out HTuple width, out HTuple height);
                HTuple Width, Height;
                HHomMat2D homMat2D = new HHomMat2D();
                if (IsHorizonMirror)
                {
                    //水平镜像
                    Width = width;
                    Height = height;
                    homMat2D = homMat2D.HomMat2dReflect(0, Width / 2, Height, Width / 2);
                }
                if (IsVerticalMirror)
                {
                    //垂直镜像
                    Width = width;
                    Height = height;
                    homMat2D = homMat2D.HomMat2dReflect(Height / 2, 0, Height / 2, Width);
                }

                if (IsRotate)
                {
                    //旋转90
                    Width = width;
                    Height = height;
                    homMat2D = homMat2D.HomMat2dRotate(new HTuple(1.5707963), Height / 2, Width / 2);
                    homMat2D = homMat2D.HomMat2dTranslate(Width / 2 - Height / 2, Height / 2 - Width / 2);
                }


                SourceRegion = new HRegion(DisplayRegion).AffineTransRegion(homMat2D.HomMat2dInvert(), "nearest_neighbor");
                new HRegion(SourceRegion).SmallestRectangle1(out HTuple r1, out HTuple c1, out HTuple r2, out HTuple c2);

                CbOnROIChanged?.Invoke(c1, r1, c2, r2, false);
                if (isreverseDisplayROI && !IsNotOnDrawingROI)
                {
                    HOperatorSet.Difference(DisplayImage, DisplayRegion, out HObject new_regionInvert);
                    DisplayRegion = new_regionInvert;
                }
            }

        }


        #endregion

        #region 加载图像
        /// <summary>
        /// 图像保存命令执行判断
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool canExecuteSaveImage(object obj)
        {
            // Enabled only for an initialized HObject parameter, the image that saveImageFun will
            // write.
            return obj != null && obj is HObject && (obj as HObject).IsInitialized();
        }
        /// <summary>
        /// 执行保存
        /// </summary>
        /// <param name="obj"></param>
        private void saveImageFun(object obj)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

            dlg.DefaultExt = "png";
            dlg.Filter =
                "PNG Files (*.png)|*.png|BMP Files (*.bmp)|*.bmp|"
            + "JPG Files (*.jpg)|*.jpg|JPEG Files (*.jpeg)|*.jpeg";
            if (dlg.ShowDialog() == true)
            {
                string fileName = dlg.FileName;
                // The format passed to WriteImage is the text after the last dot, so "scan.png"
                // gives "png"; "jpg" is passed as "jpeg". The 0 is the fill value.
                string type = fileName.Substring(fileName.LastIndexOf(".") + 1);
                if (type.ToLower() == "jpg") type = "jpeg";
                HOperatorSet.WriteImage(obj as HObject,
                    type, 0, fileName);
            }
        }

        /// <summary>
        /// Loading through SourceImage runs the full display pipeline in OnSourceImageChanged.
        /// </summary>
        private void loadImageFun(object parmas)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".png";
            dlg.Filter =
                 "PNG Files (*.png)|*.png|BMP Files (*.bmp)|*.bmp|"
             + "JPG Files (*.jpg)|*.jpg|JPEG Files (*.jpeg)|*.jpeg|"
             + "GIF Files (*.gif)|*.gif";
            if (dlg.ShowDialog() == true)
            {
                string fileName = dlg.FileName;
                // The HImage constructor reads the file; a read error is not caught here.
                SourceImage = new HImage(fileName);
            }
        }
        /// <summary>
        /// Saves what the window currently shows, overlays included, rather than the source image.
        /// The parameter must be the HALCON smart window.
        /// </summary>
        private void saveDumpWindowImage(object obj)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

            dlg.DefaultExt = "png";
            dlg.Filter =
                "PNG Files (*.png)|*.png|BMP Files (*.bmp)|*.bmp|"
            + "JPG Files (*.jpg)|*.jpg|JPEG Files (*.jpeg)|*.jpeg|"
            + "GIF Files (*.gif)|*.gif";
            if (dlg.ShowDialog() == true)
            {
                string fileName = dlg.FileName;
                var r = obj as HSmartWindowControlWPF;
                // Captures the window content as an image, which is disposed after writing.
                HOperatorSet.DumpWindowImage(out HObject windowImage, r.HalconWindow);
                // The extension without its dot is passed as the format as it stands, so
                // "view.bmp" is written as "bmp".
                HOperatorSet.WriteImage(windowImage, Path.GetExtension(fileName).Substring(1),
                    0, fileName);
                windowImage.Dispose();
            }
        }
        #endregion
    }
}
