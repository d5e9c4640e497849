/*
 * Holds one form's identifying numbers, its pages and its links to other forms, and converts all
 * of it to a nested list of strings and back. Pages live in an untyped ArrayList. Page navigation
 * and the save walk order pages by page number, not by list position, and use 0 to mean no page.
 * Links are kept as one comma-separated string of formNo-enclNoInternal entries, which the Link
 * methods split, search and rebuild. The numbered constructor builds its pages by probing the main
 * window's resources, while the parameterless one starts with no pages.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using CoreSharedResources;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using CoreFileSerializer;

namespace CoreFormModel
{
    /// <summary>
    /// XmlInclude tells XmlSerializer about the Page type, which it could not otherwise learn from
    /// the untyped ArrayList that holds the pages.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CoreFormModel.Page))]
    public class Form
    {

        #region Private Members

        /// <summary>
        /// FormModel finds a form by the pair FormNo and MultNo, so forms sharing a formNo are told
        /// apart only by multNo.
        /// </summary>
        private long formNo, multNo;
        private long enclNoInternal;
        private long enclNoExternal;
        /// <summary>
        /// Comma-separated entries of the form formNo-enclNoInternal, as AddLink(Form) builds them.
        /// An empty string means no links, and every Link method tests for "" rather than null.
        /// </summary>
        private string link;
        private long serieNo;
        private long type;
        private bool finished;
        private long noOfPages;
        /// <summary>
        /// Holds Page objects. noOfPages is a separate counter that CreateStaticPage, CreatePages
        /// and DeletePages keep in step with this list; code that changes PageList or NoOfPages
        /// another way has to keep the two matching itself.
        /// </summary>
        private ArrayList pageList;
        private bool status;
        private bool isFormUpdated;

        #endregion

        #region Constructors/Destructor

        /// <summary>
        /// Starts with no pages, serieNo 1 and an empty link, and reads no WPF resources.
        /// FormModel.FromSaveList and CreateStaticForm build forms this way and fill in the values
        /// afterwards.
        /// </summary>
        public Form()
        {
            this.formNo = 0;
            this.multNo = 0;
            this.enclNoInternal = 0;
            this.enclNoExternal = 0;
            this.link = "";
            this.serieNo = 1;
            this.noOfPages = 0;
            this.type = 0;
            this.finished = false;
            this.pageList = new ArrayList();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one calls CreatePages, which looks up
        /// ControlTemplates through the main window held by ApplicationRoot, so it depends on that
        /// window and its resources being loaded.
        /// </summary>
        public Form(long aFormNo, long aMultNo, long aEnclNoI, long aEnclNoE, string aLink, long aSerieNo, long aType)
        {
            this.formNo = aFormNo;
            this.multNo = aMultNo;
            this.enclNoInternal = aEnclNoI;
            this.enclNoExternal = aEnclNoE;
            this.link = aLink;
            this.serieNo = aSerieNo;
            this.type = aType;
            this.noOfPages = 0;
            this.finished = false;
            this.pageList = new ArrayList();

            this.CreatePages(this.formNo);
        }

        /// <summary>
        /// Takes over the source's PageList object itself rather than copying it, so adding or
        /// removing pages on either form shows in both. Status and IsFormUpdated are not copied and
        /// keep their default false.
        /// </summary>
        public Form(Form aForm)
        {
            this.FormNo = aForm.FormNo;
            this.MultNo = aForm.MultNo;
            this.EnclNoInternal = aForm.EnclNoInternal;
            this.EnclNoExternal = aForm.EnclNoExternal;
            this.Link = aForm.Link;
            this.SerieNo = aForm.SerieNo;
            this.Type = aForm.Type;
            this.pageList = aForm.PageList;
            this.finished = aForm.finished;
            this.noOfPages = aForm.NoOfPages;
        }

        #endregion

        #region Public Members

        public long FormNo
        {
            get { return formNo; }
            set { formNo = value; }
        }

        public long MultNo
        {
            get { return multNo; }
            set { multNo = value; }
        }

        public long EnclNoInternal
        {
            get { return enclNoInternal; }
            set { enclNoInternal = value; }
        }

        public long EnclNoExternal
        {
            get { return enclNoExternal; }
            set { enclNoExternal = value; }
        }

        public string Link
        {
            get { return link; }
            set { link = value; }
        }

        public long SerieNo
        {
            get { return serieNo; }
            set { serieNo = value; }
        }
        public long Type
        {
            get { return type; }
            set { type = value; }
        }

        public bool Finished
        {
            get { return finished; }
            set { finished = value; }
        }

        public long NoOfPages
        {
            get { return noOfPages; }
            set { noOfPages = value; }
        }

        public ArrayList PageList
        {
            get { return pageList; }
            set { pageList = value; }
        }

        public bool Status
        {
            get { return status; }
            set { status = value; }
        }

        public bool IsFormUpdated
        {
            get { return isFormUpdated; }
            set { isFormUpdated = value; }
        }

        #endregion

        #region Saving
        /// <summary>
        /// Returns the lcass as a save list. This is a list that consists of strings and/or other lists.
        /// This list is later serialized to a string and saved to disc.
        /// </summary>
        /// <returns></returns>
        public List<object> GetAsSaveList()
        {
            List<object> saveList = new List<object>();
            // The values are written as strings in a fixed order between a ~<~ and ~>~ marker
            // pair. FromSaveList reads them back by position, so any change to the order or count
            // must be made in both methods.
            saveList.Add("~<~");
            saveList.Add(this.EnclNoExternal.ToString());
            saveList.Add(this.EnclNoInternal.ToString());
            saveList.Add(FileSerializer.Constants.BoolToString(this.Finished));
            saveList.Add(this.FormNo.ToString());
            saveList.Add(FileSerializer.Constants.BoolToString(this.IsFormUpdated));
            saveList.Add(this.Link);
            saveList.Add(this.MultNo.ToString());
            saveList.Add(this.NoOfPages.ToString());
            saveList.Add(this.SerieNo.ToString());
            saveList.Add(FileSerializer.Constants.BoolToString(this.Status));
            saveList.Add(this.Type.ToString());

            // Pages are written in ascending page-number order by stepping with GetNextPageNo,
            // starting at the first list entry's number. Only numbers between the first and last
            // entries can be reached, so all pages are saved only when the list is in ascending
            // order. Because 0 is the end signal, a page numbered 0 cannot be walked to. For
            // duplicate numbers, GetPage returns the first match.
            long pageNo = this.GetFirstPageNo();
            List<object> pageSaveList = new List<object>();

            while (pageNo != 0)
            {
                Page page = this.GetPage(pageNo);
                if (page != null)
                {
                    pageSaveList.Add(page.GetAsSaveList());
                }
                pageNo = this.GetNextPageNo(pageNo);
            }
            // The page lists sit inside their own marker pair, so the form's list ends with two
            // closing markers.
            saveList.Add("~<~");
            saveList.Add(pageSaveList);
            saveList.Add("~>~");

            saveList.Add("~>~");
            return saveList;
        }

        /// <summary>
        /// Expects the list to start with the EnclNoExternal string and to hold the list of page
        /// lists at position 11, in the order GetAsSaveList writes the values. Pages are appended
        /// to whatever PageList already holds, and NoOfPages takes the saved value rather than the
        /// resulting page count.
        /// </summary>
        public void FromSaveList(List<object> saveList)
        {
            int index = 0;
            this.EnclNoExternal = long.Parse((string)saveList[index++]);
            this.EnclNoInternal = long.Parse((string)saveList[index++]);
            this.Finished = FileSerializer.Constants.StringToBool((string)saveList[index++]);
            this.FormNo = long.Parse((string)saveList[index++]);
            this.IsFormUpdated = FileSerializer.Constants.StringToBool((string)saveList[index++]);
            this.Link = (string)saveList[index++];
            this.MultNo = long.Parse((string)saveList[index++]);
            this.NoOfPages = long.Parse((string)saveList[index++]);
            this.SerieNo = long.Parse((string)saveList[index++]);
            this.Status = FileSerializer.Constants.StringToBool((string)saveList[index++]);
            this.Type = long.Parse((string)saveList[index++]);

            List<object> pageSaveList = (List<object>)saveList[index++];

            for (int i = 0; i < pageSaveList.Count; i++)
            {
                // Each element is one page's own save list, handed to Page.FromSaveList on a fresh
                // Page.
                List<object> savedPage = (List<object>)pageSaveList[i];
                Page page = new Page();
                page.FromSaveList(savedPage);
                this.PageList.Add(page);
            }
        }
        #endregion

        #region Pages
        /// <summary>
        /// Appends one page without checking for a duplicate number; GetPage would keep returning
        /// the earlier page with that number. Appending a number lower than the last one leaves the
        /// list out of the ascending order that page navigation and saving walk by.
        /// </summary>
        public void CreateStaticPage(long aPageNo, long aType)
        {
            Page currentPage = new Page(aPageNo, aType);
            if (currentPage != null && this.pageList != null)
            {
                this.noOfPages++;
            }
            this.pageList.Add(currentPage);
        }

		/// <summary>
		/// Creates one page for each consecutive ControlTemplate resource named after the worksheet
		/// name from FormInfo.GetWorksheetName plus _1, _2 and so on. Pages are appended to the
		/// existing list and counter, so a second call adds the pages again.
		/// </summary>
		public void CreatePages( long formNo ) 
		{
            Window mainAppWindow = CoreSharedResources.ApplicationRoot.MainWindow;
            string name = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName( formNo );
            bool found = true;
            long i = 0;
            long max = 0;
            // 1. Find how many templates are defined for this worksheet and find the highest value for the last template
            do
            {
                // FindResource throws ResourceReferenceKeyNotFoundException for a missing key, and
                // that exception is the only thing that ends the probe loop.
                i++;
                string currentName = name + "_" + i;

                try
                {
                    if ((ControlTemplate)mainAppWindow.FindResource(currentName) != null)
                    {
                        found = true;
                    }
                }
                catch (ResourceReferenceKeyNotFoundException)
                {
                    // The first missing index is i, so i-1 templates exist. For example, with
                    // name_1 to name_3 present, the probe of name_4 fails and max becomes 3. Gaps
                    // are not looked past: if name_2 is missing, name_3 is never counted.
                    max = i-1;
                    found = false;
                }
            }
            while(found);

            for (int p = 0; p < max; p++)
            {
                // The second argument is spaced five apart within a block of a thousand per form:
                // form 12 with three templates gets 12000, 12005 and 12010, in ascending order.
                this.pageList.Add(new Page(formNo, formNo * 1000 + p * 5 ,1));
                this.noOfPages++;
            }
        }

        /// <summary>
        /// Empties the list in place, so a form sharing the same list through the copy constructor
        /// loses its pages too.
        /// </summary>
        public void DeletePages()
        {
            if (this.pageList != null)
            {
                this.pageList.Clear();
            }
            this.noOfPages = 0;
        }

        public void ClearPages()
        {
        }

        /// <summary>
        /// Linear search by page number. Returns the first match in list order, or null when no
        /// page has that number or the list is null.
        /// </summary>
        public Page GetPage(long pageNo)
        {
            for (int i = 0; this.pageList != null && i < this.pageList.Count; i++)
            {
                Page tempPage = (Page)this.pageList[i];
                if (tempPage.PageNo == pageNo)
                {
                    return tempPage;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the first list entry, not the smallest number, and returns 0 for a missing or
        /// empty list. GetLastPageNo below likewise reads the last entry.
        /// </summary>
        public long GetFirstPageNo()
        {
            if (this.pageList != null && this.pageList.Count > 0)
            {
                return ((Page)this.pageList[0]).PageNo;
            }
            return 0;
        }

        public long GetLastPageNo()
        {
            if (this.pageList != null && this.pageList.Count > 0)
            {
                return ((Page)this.pageList[this.pageList.Count - 1]).PageNo;
            }
            return 0;
        }

        /// <summary>
        /// Returns the largest page number below pageNo that is not below the first entry's number,
        /// so it also works for a pageNo not in the list. With pages 5, 10 and 15, a pageNo of 15
        /// or 12 gives 10, and a pageNo of 5 or less gives 0.
        /// </summary>
        public long GetPrevPageNo(long pageNo)
        {
            if (this.pageList != null && this.pageList.Count > 0)
            {
                long prevPageNo = ((Page)this.pageList[0]).PageNo;

                if (pageNo <= prevPageNo)
                {
                    return 0;
                }

                for (int i = 0; i < this.pageList.Count; i++)
                {
                    long currentPageNo = ((Page)this.pageList[i]).PageNo;
                    if (( prevPageNo < currentPageNo ) && (currentPageNo < pageNo) )
                    {
                        prevPageNo = currentPageNo;
                    }
                }
                return prevPageNo;
            }
            return 0;
        }

        /// <summary>
        /// Mirror of GetPrevPageNo, bounded by the last entry. With pages 5, 10 and 15, a pageNo of
        /// 5 starts the candidate at 15 and the loop lowers it to 10; a pageNo of 15 or more gives
        /// 0 as the end signal.
        /// </summary>
        public long GetNextPageNo(long pageNo)
        {
            if (this.pageList != null && this.pageList.Count > 0)
            {
                long nextPageNo = ((Page)this.pageList[this.pageList.Count - 1]).PageNo;

                if (pageNo >= nextPageNo)
                {
                    return 0;
                }

                for (int i = 0; i < this.pageList.Count; i++)
                {
                    long currentPageNo = ((Page)this.pageList[i]).PageNo;
                    if (( pageNo < currentPageNo ) && (currentPageNo <nextPageNo) )
                    {
                        nextPageNo = currentPageNo;
                    }
                }
                return nextPageNo;
            }
            return 0;
        }
        #endregion

        #region Links
        public bool HasLink()
        {
            if (this.Link == "")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// For an empty Link, String.Split returns one empty entry rather than none, so check
        /// HasLink first.
        /// </summary>
        public string[] GetLinks()
        {
            return this.Link.Split(new char[1] { ',' });
        }

        public void RemoveAllLinks()
        {
            this.Link = "";
        }

        public void RemoveLink(Form form)
        {
            // Builds the same formNo-enclNoInternal key that AddLink(Form) stores; form 12 with
            // internal enclosure 3 gives "12-3".
            RemoveLink( form.FormNo + "-" + form.EnclNoInternal );
        }
        /// <summary>
        /// Removes only the first matching entry; the others keep their order, so "a,b,c" minus
        /// "b" becomes "a,c".
        /// </summary>
        public void RemoveLink(string _link)
        {
            // IsLinkedTo requires an exact entry match, so a partial string such as "12" removes
            // nothing.
            if( this.Link != "" && this.IsLinkedTo(_link))
            {
                // A single entry that matched is the whole string.
                if(!this.Link.Contains(","))
                {
                    this.Link = "";
                    return;
                }

                // The remaining entries are joined back with commas, adding a comma only once Link
                // is non-empty so no leading comma appears.
                string[] links = this.Link.Split(new char[1] { ',' } );
                for (int i = 0; i < links.Length; i++)  
                {
                    if (links[i] == _link)
                    {
                        this.Link = "";
                        for (int j = 0; j < links.Length; j++)
                        {
                            if (j != i)
                            {
                                if( this.Link != "" )
                                {
                                    this.Link += ",";
                                }
                                this.Link += links[j];
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Appends without checking for duplicates, so the same entry can be stored twice.
        /// RemoveLink then removes only one copy, and IsLinkedTo still reports the link.
        /// </summary>
        public void AddLink(string _link)
        {
            if (this.Link != "")
            {
                this.Link = this.Link + "," + _link;
            }
            else
            {
                this.Link = _link;
            }
        }
        public void AddLink(Form form)
        {
            this.AddLink(form.FormNo + "-" + form.EnclNoInternal);
        }

        /// <summary>
        /// Compares only the form-number part before the dash of each entry and ignores the
        /// enclosure number, so any copy of that form matches. Every entry must start with a number
        /// for long.Parse to succeed.
        /// </summary>
        public bool IsLinkedTo(long formNo)
        {
            if (this.Link == "")
            {
                return false;
            }

            if (this.Link.Contains(","))
            {
                foreach (string link in this.Link.Split(new char[1] { ',' }))
                {
                    if (long.Parse(link.Split(new char[1] { '-' })[0]) == formNo)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (long.Parse(this.Link.Split(new char[1] { '-' })[0]) == formNo)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsLinkedTo(Form form)
        {
            return this.IsLinkedTo(form.FormNo + "-" + form.EnclNoInternal);
        }

        /// <summary>
        /// Whole-entry comparison, so "12-3" matches only an entry that is exactly "12-3", never
        /// "12-30".
        /// </summary>
        public bool IsLinkedTo(string to)
        {
            if( this.Link == "" )
            {
                return false;
            }

            if( this.Link.Contains(",") )
            {
                foreach (string link in this.Link.Split(new char[1] { ',' }))
                {
                    if (link == to)
                    {
                        return true;
                    }
                }
            }
            else if (this.Link == to)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
