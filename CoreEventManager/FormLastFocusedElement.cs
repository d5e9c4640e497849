/*
 * Records the last focused field on each page for one form, identified by formNo and multNo. The
 * constructor seeds the list with the first page-field pair.
 */
using System.Collections.Generic;

namespace CoreEventManager
{
  public class FormLastFocusedElement
  {

    public long formNo;

    public long multNo;

    public List<PageField> pageFields = new List<PageField>();
    
    public FormLastFocusedElement(long FormNo, long MultNo, long PageNo, long FieldNo )
    {
      this.formNo = FormNo;
      this.multNo = MultNo;
      PageField pageField = new PageField();
      pageField.fieldNo = FieldNo;
      pageField.pageNo = PageNo;
      pageFields.Add(pageField);
    }

    public class PageField
    {
      public long fieldNo;
      public long pageNo;
    }

  }
}
