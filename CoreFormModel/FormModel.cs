/*
 * Keeps a flat, untyped list of Form objects and answers lookups and navigation over it. A form is
 * found by its FormNo and MultNo pair, or by internal or external enclosure number within a
 * series. The First, Last, Prev and Next methods compute neighbours by numeric value over the
 * whole list, whatever the list order. They return 0 when there is none, which GetNoOfFormMults
 * and GetFirstFormLinkedToForm use to end their walks. Link queries delegate to Form's link-string
 * methods, and saving wraps each form's own save list between the same markers the forms use.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using CoreSharedResources;
using System.Windows;
using System.Windows.Controls;

namespace CoreFormModel
{
    /// <summary>
    /// Serialize this class to an xml file to save it.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CoreFormModel.Form))]
	public class FormModel
	{

        #region Private Members

        /// <summary>
        /// noOfForms is a separate counter that CreateStaticForm, CreateForm, DeleteForm,
        /// DeleteForms and ResetModel keep in step with formList. Code that changes formList
        /// another way has to set NoOfForms itself.
        /// </summary>
        private long modelNo, type, noOfForms;
        private ArrayList formList;

        #endregion

        #region Constructors/Destructor

        public FormModel()
		{
			this.modelNo = 0;
			this.type = 0;
			this.noOfForms = 0;
			this.formList = new ArrayList();
        }

        /// <summary>
        /// Shares the source's list object rather than copying it, so forms added to or removed
        /// from either model show in both.
        /// </summary>
        public FormModel(FormModel aModel)
        {
            modelNo = aModel.ModelNo;
            type = aModel.Type;
            noOfForms = aModel.NoOfForms;
            formList = aModel.Formlist;
        }

        #endregion

        #region Public Members

        public long ModelNo
        {
            get { return modelNo; }
            set { modelNo = value; }
        }

        public long Type
        {
            get { return type; }
            set { type = value; }
        }

        public long NoOfForms
        {
            get { return noOfForms; }
            set { noOfForms = value; }
        }

        /// <summary>
        /// Exposes the live list, not a copy. Every method here casts its elements to Form.
        /// </summary>
        public ArrayList Formlist
        {
            get { return formList; }
            set { formList = value; }
        }
        #endregion

        /// <summary>
        /// Reset the current model.
        /// </summary>
        public void ResetModel()
        {
            // A new list is assigned rather than clearing the old one, so a model sharing the old
            // list through the copy constructor keeps its forms. DeleteForms, by contrast, clears
            // in place.
            this.modelNo = 0;
            this.type = 0;
            this.noOfForms = 0;
            this.formList = new ArrayList();
        }


        /// <summary>
        /// Uses the parameterless Form constructor, so the form gets no pages, no link and Type 0,
        /// and no WPF resources are read. No check is made for an existing form with the same
        /// FormNo and MultNo.
        /// </summary>
        public void CreateStaticForm(long aFormNo, long aMultNo, long aEnclNoI, long aEnclNoE, long aSerieNo)
        {
            Form currentForm = new Form();
            if (currentForm != null && this.formList != null)
            {
                currentForm.FormNo = aFormNo;
                currentForm.MultNo = aMultNo;
                currentForm.EnclNoInternal = aEnclNoI;
                currentForm.EnclNoExternal = aEnclNoE;
                currentForm.SerieNo = aSerieNo;

                this.formList.Add(currentForm);
                this.noOfForms++;
            }
        }

        /// <summary>
        /// Goes through the Form constructor that calls CreatePages, so the new form arrives with
        /// its template pages. A form whose FormNo and MultNo match an existing one is still added,
        /// and GetForm keeps finding the older one first.
        /// </summary>
        public Form CreateForm(long aFormNo, long aMultNo, long aEnclNoI, long aEnclNoE, string aLink, long aSerieNo, long aType )
        {
            Form currentForm = new Form( aFormNo, aMultNo, aEnclNoI, aEnclNoE, aLink, aSerieNo, aType );
            if (currentForm != null && this.formList != null)
            {
                this.formList.Add(currentForm);
                this.noOfForms++;
            }
            return currentForm;
        }

		/// <summary>
		/// Removes only the first form with that pair and leaves the other copies' MultNo values as
		/// they were; UpdateMultNo renumbers them.
		/// </summary>
		public void DeleteForm( long formNo, long multNo )
		{
            for (int i = 0; this.formList != null && i < this.formList.Count; i++)
			{
				Form tempForm = (Form)this.formList[i];
                if (tempForm.FormNo == formNo && tempForm.MultNo == multNo)
				{
					this.formList.RemoveAt(i);
					this.noOfForms--;
					break;
				}
			}
        }

        public void DeleteForms()
        {
            if (this.formList != null)
            {
                this.formList.Clear();
            }
            this.noOfForms = 0;
        }

        /// <summary>
        /// Returns the first match in list order, or null when no form has the pair or the list is
        /// null.
        /// </summary>
        public Form GetForm( long formNo, long multNo )
        {
            for (int i = 0; this.formList != null && i < this.formList.Count; i++)
            {
                Form tempForm = (Form)this.formList[i];
                if (tempForm.FormNo == formNo && tempForm.MultNo == multNo)
                {
                    return tempForm;
                }
            }
            return null;
        }

        /// <summary>
        /// Visits the copies of formNo in ascending MultNo order and returns the first that holds
        /// linkedToForm's formNo-enclNoInternal entry, or null. A MultNo of 0 is read as the end of
        /// the walk, so a copy numbered 0 is never visited.
        /// </summary>
        public Form GetFirstFormLinkedToForm( long formNo, Form linkedToForm )
        {
            long mult = this.GetFirstMultNo(formNo);
            while( mult != 0 )
            {
                Form form = this.GetForm( formNo, mult );
                if( form.IsLinkedTo( linkedToForm ) )
                {
                    return form;
                }
                mult = this.GetNextMultNo( formNo, mult );
            }
            return null;
        }

        /// <summary>
        /// Returns false when either form is missing. Otherwise the child must hold the father's
        /// exact formNo-enclNoInternal entry, so fatherMultNo only selects whose internal enclosure
        /// number is compared.
        /// </summary>
        public bool IsLinkedTo( long childFormNo, long childMultNo, long fatherFormNo, long fatherMultNo )
        {
            Form childForm = GetForm( childFormNo, childMultNo );
            if( childForm == null )
            {
                return false;
            }

            Form fatherForm = GetForm( fatherFormNo, fatherMultNo );
            if( fatherForm == null )
            {
                return false;
            }

            return childForm.IsLinkedTo( fatherForm );
        }

        /// <summary>
        /// Whether the child is linked to a form with the father's number, whichever copy.
        /// </summary>
        public bool IsLinkedTo( long childFormNo, long childMultNo, long fatherFormNo )
        {
            Form childForm = GetForm( childFormNo, childMultNo );
            if( childForm == null )
            {
                return false;
            }

            return childForm.IsLinkedTo( fatherFormNo );
        }

        /// <summary>
        /// A formNo of -1 means no filter on FormNo.
        /// </summary>
        public List<Form> GetFormsLinkedToForm( Form linkedToForm )
        {
            return GetFormsLinkedToForm( linkedToForm, -1 );
        }

        /// <summary>
        /// Scans the whole list in list order. Pass -1 for all forms, or a form number to keep only
        /// that form's copies.
        /// </summary>
        public List<Form> GetFormsLinkedToForm( Form linkedToForm, long formNo )
        {
            List<Form> formsLinkedTo = new List<Form>();
            for( int i = 0; i < formList.Count; i++ )
            {
                Form form = formList[i] as Form;
                if( formNo == -1 || form.FormNo == formNo )
                {
                    if( form.IsLinkedTo( linkedToForm ) )
                    {
                        formsLinkedTo.Add( form );
                    }
                }
            }
            return formsLinkedTo;
        }

		/// <summary>
		/// Returns the first form in list order whose series and internal enclosure number match,
		/// ignoring FormNo, or null.
		/// </summary>
		public Form GetFormEnclNoInternal(long enclNoI, long serieNo)
		{
            for (int i = 0; this.formList != null && i < this.formList.Count; i++)
            {
                Form tempForm = (Form)this.formList[i];
                if (tempForm.SerieNo==serieNo && tempForm.EnclNoInternal == enclNoI)
                {
                    return tempForm;
                }
            }
            return null;
		}

        /// <summary>
        /// Same search, narrowed to one form number.
        /// </summary>
        public Form GetFormEnclNoInternal(long enclNoI, long serieNo, long formNo)
        {
            for (int i = 0; this.formList != null && i < this.formList.Count; i++)
            {
                Form tempForm = (Form)this.formList[i];
                if (tempForm.SerieNo == serieNo && tempForm.EnclNoInternal == enclNoI && formNo == tempForm.FormNo)
                {
                    return tempForm;
                }
            }
            return null;
        }

		public Form GetFormEnclNoExternal(long enclNoE, long serieNo)
		{
            for (int i = 0; this.formList != null && i < this.formList.Count; i++)
            {
                Form tempForm = (Form)this.formList[i];
                if (tempForm.SerieNo == serieNo && tempForm.EnclNoExternal == enclNoE)
                {
                    return tempForm;
                }
            }
            return null;
		}

        /// <summary>
        /// Matches on FormNo alone, so it returns the external enclosure number of the first copy
        /// in list order, whatever the argument's MultNo. Returns 0 when no form has that number.
        /// </summary>
        public long GetEnclNoExternal(Form form)
        {
            for (int i = 0; this.formList != null && i < this.formList.Count;i++ )
            {
                Form tempForm = (Form)this.formList[i];
                if (tempForm.FormNo==form.FormNo)
                {
                    return tempForm.EnclNoExternal;
                }
            }
            return 0;
        }

        /// <summary>
        /// All three numbers must match; the result is the first match in list order, or null.
        /// </summary>
        public Form GetFormFromSerieNo(long enclNoI, long enclNoE, long serieNo)
        {
            for (int i = 0; this.formList != null && i < this.formList.Count; i++)
            {
                Form tempForm = (Form)this.formList[i];
                if (tempForm.EnclNoInternal == enclNoI && tempForm.EnclNoExternal == enclNoE && tempForm.SerieNo == serieNo)
                {
                    return tempForm;
                }
            }
            return null;
        }

        /// <summary>
        /// Renumbers the copies of formNo 1, 2, 3 and so on in list order, so MultNo follows list
        /// position afterwards. For example, copies left with MultNo 1 and 3 become 1 and 2.
        /// </summary>
        public void UpdateMultNo(long formNo)
        {
            int formIndex = 0;
            long mult = 1;

            while (this.formList != null && formIndex < this.formList.Count)
            {
                Form tempForm = (Form)this.formList[formIndex];
                if (tempForm.FormNo == formNo)
                {
                    tempForm.MultNo = mult;
                    mult++;
                }
                formIndex++;
            }
        }

        /// <summary>
        /// Takes the minimum MultNo among the copies of formNo, starting from Int32.MaxValue;
        /// copies numbered 3, 1 and 2 give 1. With no copies the start value survives and 0 comes
        /// back, so a MultNo of Int32.MaxValue or more also reads as none.
        /// </summary>
        public long GetFirstMultNo(long formNo)
        {
            long multNo = Int32.MaxValue;
            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if( formNo == form.FormNo && multNo >= form.MultNo )
                {
                    multNo = form.MultNo;
                }
            }

            if( multNo >= Int32.MaxValue )
            {
                return 0;
            }

            return multNo;
        }

        /// <summary>
        /// Maximum counterpart, starting from Int32.MinValue. No copies, or a MultNo at or below
        /// Int32.MinValue, give 0.
        /// </summary>
        public long GetLastMultNo(long formNo)
        {
            long multNo = Int32.MinValue;
            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if (formNo == form.FormNo && multNo <= form.MultNo)
                {
                    multNo = form.MultNo;
                }
            }

            if( multNo <= Int32.MinValue )
            {
                return 0;
            }
            return multNo;
        }

        /// <summary>
        /// Returns the largest MultNo below multNo among the copies, seeded with the first. With
        /// copies 1, 2 and 4, a multNo of 4 or 3 gives 2, while a multNo of 1 or below gives 0.
        /// </summary>
        public long GetPrevMultNo(long formNo, long multNo)
        {
            long prevMult = GetFirstMultNo(formNo);
            if( multNo <= prevMult )
            {
                return 0;
            }

            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if (formNo == form.FormNo && prevMult < form.MultNo && form.MultNo < multNo)
                {
                    prevMult = form.MultNo;
                }
            }
            return prevMult;
        }

        /// <summary>
        /// Returns the smallest MultNo above multNo, seeded with the last. With copies 1, 2 and 4,
        /// a multNo of 1 gives 2, and a multNo of 4 or above gives 0.
        /// </summary>
        public long GetNextMultNo(long formNo, long multNo)
        {
            long nextMult = GetLastMultNo(formNo);
            if( multNo >= nextMult )
            {
                return 0;
            }

            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if (formNo == form.FormNo && form.MultNo < nextMult && multNo < form.MultNo)
                {
                    nextMult = form.MultNo;
                }
            }
            return nextMult;
        }

        /// <summary>
        /// Counts distinct MultNo values by walking First and Next, not forms: copies numbered 1,
        /// 2, 2 and 3 give 3. When there are no copies, or the lowest MultNo is 0, the first value
        /// is 0 and the count is 0.
        /// </summary>
        public long GetNoOfFormMults(long formNo)
        {
            long multNo = GetFirstMultNo(formNo);
            long counter = 0;
            while (multNo != 0)
            {
                counter++;
                multNo = GetNextMultNo(formNo, multNo);
            }

            return counter;
        }

        /// <summary>
        /// Smallest internal enclosure number in the series, with the same Int32.MaxValue start and
        /// the same 0-for-none result as GetFirstMultNo. The external and Last variants below
        /// follow the same pattern.
        /// </summary>
        public long GetFirstEnclNoInternal(long serieNo)
        {
            long enclNo = Int32.MaxValue;
            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if( serieNo == form.SerieNo && enclNo >= form.EnclNoInternal )
                {
                    enclNo = form.EnclNoInternal;
                }
            }

            if( enclNo >= Int32.MaxValue )
            {
                return 0;
            }
            return enclNo;
        }

        public long GetFirstEnclNoExternal(long serieNo)
        {
            long enclNo = Int32.MaxValue;
            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if (serieNo == form.SerieNo && enclNo >= form.EnclNoExternal)
                {
                    enclNo = form.EnclNoExternal;
                }
            }

            if (enclNo >= Int32.MaxValue)
            {
                return 0;
            }

            return enclNo;
        }

        public long GetLastEnclNoInternal(long serieNo)
        {
            long enclNo = Int32.MinValue;
            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if (serieNo == form.SerieNo && enclNo <= form.EnclNoInternal)
                {
                    enclNo = form.EnclNoInternal;
                }
            }

            if( enclNo <= Int32.MinValue )
            {
                return 0;
            }
            return enclNo;
        }

        public long GetLastEnclNoExternal(long serieNo)
        {
            long enclNo = Int32.MinValue;
            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if (serieNo == form.SerieNo && enclNo <= form.EnclNoExternal)
                {
                    enclNo = form.EnclNoExternal;
                }
            }

            if (enclNo <= Int32.MinValue)
            {
                return 0;
            }
            return enclNo;
        }

        /// <summary>
        /// Returns the largest internal enclosure number in the series below enclNoI, seeded with
        /// the series' first. With numbers 2, 5 and 9, an enclNoI of 9 gives 5, while 2 or below
        /// gives 0.
        /// </summary>
        public long GetPrevEnclNoInternal(long enclNoI, long serieNo)
        {
            long prevEnclNo = GetFirstEnclNoInternal(serieNo);
            if( enclNoI <= prevEnclNo )
            {
                return 0;
            }

            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if (serieNo == form.SerieNo && prevEnclNo < form.EnclNoInternal && enclNoI > form.EnclNoInternal)
                {
                    prevEnclNo = form.EnclNoInternal;
                }
            }
            return prevEnclNo;
        }

        /// <summary>
        /// Same walk over external enclosure numbers.
        /// </summary>
        public long GetPrevEnclNoExternal(long enclNoE, long serieNo)
        {
            long prevEnclNo = GetFirstEnclNoExternal(serieNo);
            if (enclNoE <= prevEnclNo)
            {
                return 0;
            }

            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if (serieNo == form.SerieNo && prevEnclNo < form.EnclNoExternal && enclNoE > form.EnclNoExternal)
                {
                    prevEnclNo = form.EnclNoExternal;
                }
            }
            return prevEnclNo;
        }

        /// <summary>
        /// Returns the smallest internal enclosure number above enclNoI, seeded with the series'
        /// last. With numbers 2, 5 and 9, an enclNoI of 2 gives 5, while 9 or above gives 0.
        /// </summary>
        public long GetNextEnclNoInternal(long enclNoI, long serieNo)
        {
            long nextEnclNo = GetLastEnclNoInternal(serieNo);
            if (enclNoI >= nextEnclNo)
            {
                return 0;
            }

            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if (serieNo == form.SerieNo && nextEnclNo > form.EnclNoInternal && enclNoI < form.EnclNoInternal)
                {
                    nextEnclNo = form.EnclNoInternal;
                }
            }
            return nextEnclNo;
        }

        /// <summary>
        /// Same walk over external enclosure numbers.
        /// </summary>
        public long GetNextEnclNoExternal(long enclNoE, long serieNo)
        {
            long nextEnclNo = GetLastEnclNoExternal(serieNo);
            if (enclNoE >= nextEnclNo)
            {
                return 0;
            }

            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if (serieNo == form.SerieNo && nextEnclNo > form.EnclNoExternal && enclNoE < form.EnclNoExternal)
                {
                    nextEnclNo = form.EnclNoExternal;
                }
            }
            return nextEnclNo;
        }

        /// <summary>
        /// Smallest SerieNo across all forms, or 0 for an empty list. Forms made by the
        /// parameterless constructor carry series 1.
        /// </summary>
        public long GetFirstSerieNo()
        {
            long serieNo = Int32.MaxValue;
            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if( serieNo >= form.SerieNo )
                {
                    serieNo = form.SerieNo ;
                }
            }

            if (serieNo >= Int32.MaxValue)
            {
                return 0;
            }
            return serieNo;
        }

        public long GetLastSerieNo()
        {
            long serieNo = Int32.MinValue;
            for( int i = 0; formList != null && i < formList.Count ; i++ )
            {
                Form form = (Form) formList[i];
                if( serieNo <= form.SerieNo )
                {
                    serieNo = form.SerieNo ;
                }
            }

            if ( serieNo <= Int32.MinValue )
            {
                return 0;
            }
            return serieNo ;
        }

        /// <summary>
        /// Walks series numbers by value, like the MultNo methods. With series 1, 3 and 4, a
        /// serieNo of 4 gives 3.
        /// </summary>
        public long GetPrevSerieNo(long serieNo)
        {
            long prevSerie = GetFirstSerieNo();
            if( serieNo <= prevSerie )
            {
                return 0;
            }

            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if( serieNo > form.SerieNo && prevSerie < form.SerieNo )
                {
                    prevSerie = form.SerieNo;
                }
            }
            return prevSerie;
        }

        /// <summary>
        /// With series 1, 3 and 4, a serieNo of 1 gives 3, and 4 or above gives 0.
        /// </summary>
        public long GetNextSerieNo(long serieNo)
        {
            long nextSerie = GetLastSerieNo();
            if( serieNo >= nextSerie )
            {
                return 0;
            }

            for (int i = 0; formList != null && i < formList.Count; i++)
            {
                Form form = (Form)formList[i];
                if( serieNo < form.SerieNo && nextSerie > form.SerieNo )
                {
                    nextSerie = form.SerieNo;
                }
            }
            return nextSerie;
        }

        /// <summary>
        /// Splits on both '-' and ',' so element 1 is the enclosure number of the first link entry:
        /// "12-3,14-5" gives 3. Returns -1 when the form is missing or has no link.
        /// </summary>
        public long GetEnclNoLink(long aFormNo, long aMultNo )
        {
            Form form = GetForm( aFormNo, aMultNo );
            if( form != null && form.Link != "" )
            {
                string[] link = form.Link.Split( new char[]{'-', ','} );
                return long.Parse( link[1] );
            }
            return -1;
        }
        /// <summary>
        /// Returns 0, not -1 as GetEnclNoLink does, when no form has the pair.
        /// </summary>
        public long GetEnclNo( long aFormNo, long aMultNo )
        {
            Form form = GetForm( aFormNo, aMultNo );
            if(form != null )
            {
                return form.EnclNoInternal;
            }
            return 0;
        }

        /// <summary>
        /// Counts forms holding target as an exact link entry, such as "12-3". A form holding it
        /// twice still counts once.
        /// </summary>
        public int GetNumberOfFormsLinkedTo( string target )
        {
            int number = 0;
            for( int i=0; i < this.Formlist.Count;i++ )
            {
                Form form = this.Formlist[i] as Form;
                if( form.IsLinkedTo( target ) )
                {
                    number++;
                }
            }
            return number;
        }

        #region Saving
        /// <summary>
        /// Returns the lcass as a save list. This is a list that consists of strings and/or other lists.
        /// This list is later serialized to a string and saved to disc.
        /// </summary>
        /// <returns></returns>
        public List<object> GetAsSaveList()
        {
            // Each form's own save list, already wrapped in its markers, becomes one nested
            // element between this model's ~<~ and ~>~ pair, in list order.
            List<object> saveList = new List<object>();
            saveList.Add("~<~");

            for (int i = 0; i < this.Formlist.Count; i++)
            {
                Form form = this.Formlist[i] as Form;
                saveList.Add(form.GetAsSaveList());
            }                     
            saveList.Add("~>~");
            return saveList;
        }

        /// <summary>
        /// Appends a new Form per element through the parameterless constructor, so no template
        /// resources are read and existing forms are kept. Each element must be a
        /// List&lt;object&gt;; the as cast turns anything else into null, which Form.FromSaveList
        /// cannot index.
        /// </summary>
        public void FromSaveList(List<object> saveList)
        {
            for (int i = 0; i < saveList.Count; i++)
            {
                List<object> list = saveList[i] as List<object>;
                Form form = new Form();
                form.FromSaveList(list);
                this.Formlist.Add(form);
            }
        }
        #endregion
	}
}
