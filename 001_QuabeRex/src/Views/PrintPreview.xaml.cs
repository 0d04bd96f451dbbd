/*
 * Builds a print preview by loading a FlowDocument from the mFlowDocument.xaml resource
 * dictionary, giving it 50-unit padding and a data context, then converting it to an in-memory XPS
 * document shown in docViewer. The three constructors differ only in the resource key and data
 * context they use. Each queues LoadXps on the dispatcher at ApplicationIdle priority, so the
 * conversion runs after the window's pending work.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using QuabeRex.Resource;

namespace QuabeRex.Views
{
    /// <summary>
    /// PrintPreview.xaml 的交互逻辑
    /// </summary>
    public partial class PrintPreview : Window
    {
        public PrintPreview()
            {
            InitializeComponent();
            ResourceDictionary resdic = (ResourceDictionary)Application.LoadComponent(new Uri("Resource\\mFlowDocument.xaml", UriKind.RelativeOrAbsolute));
            FlowDocument fd = (FlowDocument)resdic["_mFlowDocument"];
            fd.PagePadding = new Thickness(50);
            // This constructor uses the default key and sets no DataContext on the document.
            this.Dispatcher.BeginInvoke(new Action<FlowDocument>(LoadXps), System.Windows.Threading.DispatcherPriority.ApplicationIdle, fd);
        }

        public PrintPreview(string resName, object dc)
        {
            InitializeComponent();
            ResourceDictionary resdic = (ResourceDictionary)Application.LoadComponent(new Uri("Resource\\mFlowDocument.xaml", UriKind.RelativeOrAbsolute));
            FlowDocument fd = (FlowDocument)resdic[resName];
            fd.PagePadding = new Thickness(50);
            fd.DataContext = dc;
            this.Dispatcher.BeginInvoke(new Action<FlowDocument>(LoadXps), System.Windows.Threading.DispatcherPriority.ApplicationIdle, fd);
        }

        public PrintPreview(string s, System.Windows.Media.ImageSource imageSource)
        {
            InitializeComponent();
            ResourceDictionary resdic = (ResourceDictionary)Application.LoadComponent(new Uri("Resource\\mFlowDocument.xaml", UriKind.Relative));
            FlowDocument fd = (FlowDocument)resdic["_mFlowDocument"];
            fd.PagePadding = new Thickness(50);
            // Wraps the title and image in mFlowDocumentViewModel so the document's bindings can
            // read them.
            fd.DataContext = new mFlowDocumentViewModel(s, imageSource);
            this.Dispatcher.BeginInvoke(new Action<FlowDocument>(LoadXps), System.Windows.Threading.DispatcherPriority.ApplicationIdle, fd);
        }

        public void LoadXps(FlowDocument m_doc)
        {
            MemoryStream ms = new MemoryStream();
            Package pkf = Package.Open(ms, FileMode.Create, FileAccess.ReadWrite);
            // The package is registered in PackageStore under a fixed pack URI, and any earlier
            // package with that URI is removed first. This lets repeated previews replace the old
            // entry instead of failing on a duplicate URI.
            Uri uri = new Uri("pack://InMemoryDocument.xps");
            PackageStore.RemovePackage(uri);
            PackageStore.AddPackage(uri, pkf);
            XpsDocument xpsd = new XpsDocument(pkf, System.IO.Packaging.CompressionOption.Fast, uri.AbsoluteUri);
            System.Windows.Xps.XpsDocumentWriter xw = XpsDocument.CreateXpsDocumentWriter(xpsd);
            // Writing the paginator lays the flow document out into fixed pages inside the XPS
            // package.
            xw.Write(((IDocumentPaginatorSource)m_doc).DocumentPaginator);
            this.docViewer.Document = (IDocumentPaginatorSource)xpsd.GetFixedDocumentSequence();

            xpsd.Close();
        }
    }
}
