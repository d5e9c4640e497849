/*
 * Holds the before and after values of one field edit, with the control number and the form's
 * EnclNoInternal and SerieNo copied at construction; form must be non-null.
 */
using CoreFormModel;

namespace CoreEventManager
{
  public class SetField_Value
  {

    public object previous_value;
    public object new_value;
    public long controlNo;
    public long enclNoInternal;
    public long serieNo;

    public  SetField_Value( object _previous_value, object _new_value, long _controlNo, CoreFormModel.Form form)
    {
      this.previous_value = _previous_value;
      this.new_value = _new_value;
      this.controlNo = _controlNo;
      this.enclNoInternal = form.EnclNoInternal;
      this.serieNo = form.SerieNo;
    }
  }

}
