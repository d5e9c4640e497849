/*
 * Pairs an ActionType tag with an untyped payload: one undo-history entry.
 */
using System;

namespace CoreEventManager
{
  public class Action
  {
    public ActionType type;
    public object value;

    public Action(ActionType _type, object _value)
    {
      this.type = _type;
      this.value = _value;
    }
  
  }
}
