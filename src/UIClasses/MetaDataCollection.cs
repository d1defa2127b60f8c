using System;
using System.Collections;
using MELRILIX.Pfx.Document.Services.AdminService;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Collections.Generic;

namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
	/// <summary>
	/// Class to sort the classes
	/// </summary>
	public class ClassSortComparer : IComparer
	{
		/// <summary>
		/// The comparers below all take IDs as keys and sort by the display values looked up from
		/// their list. A null list becomes empty, so every compare sees unknown IDs.
		/// </summary>
		private FileClassList classes = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="classList">Classes</param>
		public ClassSortComparer(FileClassList classList)
		{
			classes = classList;
			if (classes == null)
				classes = new FileClassList();
		}

		/// <summary>
		/// Compares classes 
		/// </summary>
		/// <param name="x">Parameter to compare </param>
		/// <param name="y">Parameter to compare </param>
		/// <returns>integetrs value to compare and sort</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public int Compare(object x, object y)
		{
			try
			{
				// x and y must be boxed longs; any other type fails the cast and lands in the
				// catch, which returns equal.
				FileClass xClass = classes.Where(c => c.ClassIntID == (long)x).FirstOrDefault();
				FileClass yClass = classes.Where(c => c.ClassIntID == (long)y).FirstOrDefault();
				// Unknown IDs sort first; two unknown IDs compare as equal.
				if (xClass == null)
					return yClass == null ? 0 : -1;
				if (yClass == null)
					return 1;

				// Culture-aware comparison, so the order follows the user's locale.
				return String.Compare(xClass.Name, yClass.Name, StringComparison.CurrentCulture);
			}
			catch
			{
				//sorting exception, continue with index order.
				return 0;
			}
		}
	}

	/// <summary>
	/// Class to sort the subclasses
	/// </summary>
	public class SubClassSortComparer : IComparer
	{
		/// <summary>
		/// Same pattern as the class comparer, keyed on subclass IDs.
		/// </summary>
		private FileSubclassList subclasses = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="subclassList">Subclasses</param>
		public SubClassSortComparer(FileSubclassList subclassList)
		{
			subclasses = subclassList;
			if (subclasses == null)
				subclasses = new FileSubclassList();
		}

		/// <summary>
		/// Compares subclasses 
		/// </summary>
		/// <param name="x">Parameter to compare </param>
		/// <param name="y">Parameter to compare </param>
		/// <returns>integetrs value to compare and sort</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public int Compare(object x, object y)
		{
			try
			{
				FileSubclass xSubClass = subclasses.Where(c => c.SubClassIntID == (long)x).FirstOrDefault();
				FileSubclass ySubClass = subclasses.Where(c => c.SubClassIntID == (long)y).FirstOrDefault();
				if (xSubClass == null)
					return ySubClass == null ? 0 : -1;
				if (ySubClass == null)
					return 1;

				return String.Compare(xSubClass.Name, ySubClass.Name, StringComparison.CurrentCulture);
			}
			catch
			{
				//sorting exception, continue with index order.
				return 0;
			}
		}

	}

	/// <summary>
	/// Class to sort the years
	/// </summary>
	public class YearSortComparer : IComparer
	{
		/// <summary>
		/// Same pattern, keyed on year IDs.
		/// </summary>
		private YearList years = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="yearList">Years</param>
		public YearSortComparer(YearList yearList)
		{
			years = yearList;
			if (years == null)
				years = new YearList();
		}

		/// <summary>
		/// Compares Years 
		/// </summary>
		/// <param name="x">Parameter to compare </param>
		/// <param name="y">Parameter to compare </param>
		/// <returns>integetrs value to compare and sort</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public int Compare(object x, object y)
		{
			try
			{
				Year xYear = years.Where(c => c.YearIntID == (long)x).FirstOrDefault();
				Year yYear = years.Where(c => c.YearIntID == (long)y).FirstOrDefault();
				if (xYear == null)
					return yYear == null ? 0 : -1;
				if (yYear == null)
					return 1;

				// Years are compared as text, not as numbers, so the result depends on the digit
				// count. For example, "999" sorts after "1000".
				return String.Compare(xYear.Value.ToString(CultureInfo.CurrentCulture), yYear.Value.ToString(CultureInfo.CurrentCulture), StringComparison.CurrentCulture);
			}
			catch
			{
				//sorting exception, continue with index order.
				return 0;
			}
		}
	}

	/// <summary>
	/// Class FileTypeComparer to sort the file types
	/// </summary>
	public class FileTypeSortComparer : IComparer
	{
		/// <summary>
		/// Same pattern, keyed on file type IDs and sorted by name.
		/// </summary>
		private FileTypeList fileTypes = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fileTypeList">File Types</param>
		public FileTypeSortComparer(FileTypeList fileTypeList)
		{
			fileTypes = fileTypeList;
			if (fileTypes == null)
				fileTypes = new FileTypeList();
		}

		/// <summary>
		/// Compares file types
		/// </summary>
		/// <param name="x">Parameter to compare </param>
		/// <param name="y">Parameter to compare </param>
		/// <returns>integetrs value to compare and sort</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public int Compare(object x, object y)
		{
			try
			{
				FileType xFileType = fileTypes.Where(c => c.FileTypeIntID == (long)x).FirstOrDefault();
				FileType yFileType = fileTypes.Where(c => c.FileTypeIntID == (long)y).FirstOrDefault();
				if (xFileType == null)
					return yFileType == null ? 0 : -1;
				if (yFileType == null)
					return 1;

				return String.Compare(xFileType.Name, yFileType.Name, StringComparison.CurrentCulture);
			}
			catch
			{
				//sorting exception, continue with index order.
				return 0;
			}
		}
	}
}
