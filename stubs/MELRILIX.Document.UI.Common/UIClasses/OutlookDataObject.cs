// Stand-in for MELRILIX.Document.UI.Common.UIClasses.OutlookDataObject: the files of a drag out of a mail program, which are not on disk.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;
    using ComTypes = System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// A drag of mail items or attachments names its files in a file group descriptor ("FileGroupDescriptorW", or
    /// "FileGroupDescriptor" with ANSI names) and hands each file's content under "FileContents" at the file's index.
    /// Reading the contents goes through the drag's OLE data object (Windows only).
    /// </summary>
    public class OutlookDataObject
    {
        private const int MaxPath = 260;

        // Each file descriptor starts with 72 bytes (flags, class id, size, point, attributes, three times, file size)
        // and then holds the file name in MaxPath characters.
        private const int DescriptorHeaderSize = 72;

        private readonly IDataObject _data;

        public OutlookDataObject(IDataObject data)
        {
            _data = data;
        }

        /// <summary>Whether the drag carries a file group descriptor.</summary>
        public static bool IsFileGroupDescriptorDrag(IDataObject data)
        {
            return data != null && (data.GetDataPresent("FileGroupDescriptorW") || data.GetDataPresent("FileGroupDescriptor"));
        }

        /// <summary>
        /// For a descriptor format the file names (string[]); for "FileContents" one MemoryStream per named file, in
        /// the same order; for any other format what the drag holds.
        /// </summary>
        public object GetData(string format)
        {
            switch (format)
            {
                case "FileGroupDescriptorW":
                    return ReadFileNames(format, Encoding.Unicode, MaxPath * 2);
                case "FileGroupDescriptor":
                    return ReadFileNames(format, Encoding.Default, MaxPath);
                case "FileContents":
                    return ReadFileContents();
                default:
                    return _data.GetData(format);
            }
        }

        private string[] ReadFileNames(string format, Encoding encoding, int nameSize)
        {
            MemoryStream stream = _data.GetData(format) as MemoryStream;
            if (stream == null)
                return new string[0];

            byte[] bytes = stream.ToArray();
            int count = BitConverter.ToInt32(bytes, 0);
            string[] names = new string[count];
            for (int i = 0; i < count; i++)
            {
                string name = encoding.GetString(bytes, 4 + i * (DescriptorHeaderSize + nameSize) + DescriptorHeaderSize, nameSize);
                int end = name.IndexOf('\0');
                names[i] = end < 0 ? name : name.Substring(0, end);
            }

            return names;
        }

        private MemoryStream[] ReadFileContents()
        {
            string descriptorFormat = _data.GetDataPresent("FileGroupDescriptorW") ? "FileGroupDescriptorW" : "FileGroupDescriptor";
            int count = ((string[])GetData(descriptorFormat)).Length;
            ComTypes.IDataObject oleData = (ComTypes.IDataObject)_data;
            MemoryStream[] contents = new MemoryStream[count];
            for (int i = 0; i < count; i++)
            {
                ComTypes.FORMATETC formatEtc = new ComTypes.FORMATETC
                {
                    cfFormat = (short)DataFormats.GetDataFormat("FileContents").Id,
                    dwAspect = ComTypes.DVASPECT.DVASPECT_CONTENT,
                    lindex = i,
                    tymed = ComTypes.TYMED.TYMED_ISTREAM | ComTypes.TYMED.TYMED_HGLOBAL
                };
                ComTypes.STGMEDIUM medium;
                oleData.GetData(ref formatEtc, out medium);
                try
                {
                    contents[i] = ReadMedium(medium);
                }
                finally
                {
                    ReleaseStgMedium(ref medium);
                }
            }

            return contents;
        }

        private static MemoryStream ReadMedium(ComTypes.STGMEDIUM medium)
        {
            MemoryStream result = new MemoryStream();
            if (medium.tymed == ComTypes.TYMED.TYMED_ISTREAM)
            {
                ComTypes.IStream stream = (ComTypes.IStream)Marshal.GetObjectForIUnknown(medium.unionmember);
                byte[] buffer = new byte[4096];
                IntPtr bytesRead = Marshal.AllocHGlobal(sizeof(int));
                try
                {
                    while (true)
                    {
                        stream.Read(buffer, buffer.Length, bytesRead);
                        int read = Marshal.ReadInt32(bytesRead);
                        if (read == 0)
                            break;
                        result.Write(buffer, 0, read);
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(bytesRead);
                }
            }
            else
            {
                IntPtr pointer = GlobalLock(medium.unionmember);
                try
                {
                    byte[] bytes = new byte[(int)GlobalSize(medium.unionmember)];
                    Marshal.Copy(pointer, bytes, 0, bytes.Length);
                    result.Write(bytes, 0, bytes.Length);
                }
                finally
                {
                    GlobalUnlock(medium.unionmember);
                }
            }

            result.Position = 0;
            return result;
        }

        [DllImport("ole32.dll")]
        private static extern void ReleaseStgMedium(ref ComTypes.STGMEDIUM medium);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr handle);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr handle);

        [DllImport("kernel32.dll")]
        private static extern UIntPtr GlobalSize(IntPtr handle);
    }
}
