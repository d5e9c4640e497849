using System;
using System.Windows;
using CoreEventManager;
using CoreCommonTypes;

namespace CoreMainForm
{
	/*
	 * Form Events Class
	 * Often referred to as FormEvents or EventClass in code.
	 * This is a class that can be overridden. One class is created initially when the FormMain is used for each element (page, control) on a page. This is
	 * accomplished via the functions provided here. The FormMain class handles the case when these functions have not been overridden.
	 */

	public class FormControlEvent
	{
		private long pageNo;
		private long multNo;
		public FormControlEvent(){
		}

	    /// <summary>
	    /// Both values are stored as given, with no range check; the parameterless constructor
	    /// leaves them at zero until the setters are used.
	    /// </summary>
	    public FormControlEvent(long aPageNo, long aMultNo) 
		{
			pageNo = aPageNo;
			multNo = aMultNo;
		}

	    public long PageNo {
	        get { return pageNo; }
	        set { pageNo = value; }
	    }

	    public long MultNo {
	        get { return multNo; }
	        set { multNo = value; }
	    }
    
	    /// <summary>
	    /// Every default hook returns 0 and does nothing, so a subclass overrides only the hooks it
	    /// needs and inherits this result for the rest.
	    /// </summary>
	    public virtual int PreProcessForm() 
		{
			// This is called by the FormMain process function once for each element.
	
			// perform page setup specific to the page/region
			// call the ProcessControl function only once for each control
			return (0);
		}

	    public virtual int PostProcessForm() 
		{
			// This is run by the FormMain process function once after all controls have been processed.
			return(0);
		}

	    public virtual int PrePreProcessForm() 
		{
			// This is run by the FormMain process function once before each element is processed.
			return(0);
		}

	    public virtual int PrePostProcessForm() 
		{
			// This is run by the FormMain process function once after all elements have been processed.
			return(0);
		}
    
	    public virtual int ProcessControl( long controlNo)
		{
			// This function is called to setup each control instance on a page/region
        
			// this is the default case and is called after the region specific code to allow the region codebehind
			// to override the call using a ProcessSpecific command.
        
			return(0);
		}

	    /// <summary>
	    /// The argument is typed as Object so that different command types can be passed; the
	    /// default ignores it.
	    /// </summary>
	    public virtual void ProcessSpecific( Object info)
		{
			//the argument can be a command type object so they can somewhat vary
		}
    
	    public virtual int ProcessButtonClicked( long controlNo)
		{
			// This is called when a button control is clicked.
			return(0);
		}

	    public virtual int ProcessLeftMouseButtonDown( long controlNo)
		{
			// Called for custom controls if the user hits the left mouse button when focused on a control.
        
			return(0);
		}

	    /// <summary>
	    /// The choice value is accepted but not used by the default.
	    /// </summary>
	    public virtual int ProcessRightMouseButtonDown( long controlNo, long choice)
		{
			// The default call is for the context popup menu
        
			return(0);
		}

	    public virtual int ProcessLeftButtonClicked( long controlNo)
		{
			// Called for custom controls if the user clicks the left mouse button when focused on a control.
        
			return(0);
		}

	    public virtual int ProcessRightButtonClicked( long controlNo)
		{
			// The default call is for the context popup menu
        
			return(0);
		}

	    /// <summary>
	    /// Unlike the other mouse hooks, this receives the WPF sender and event arguments instead
	    /// of a control number.
	    /// </summary>
	    public virtual int ProcessMouseEnter( object sender, RoutedEventArgs e)
		{
			//Called for custom controls if the user enters the mouse button when focused on a control.
        
			return(0);
		}

	    /// <summary>
	    /// The default returns null rather than an empty array, so callers must handle null as "no
	    /// dynamic items".
	    /// </summary>
	    public virtual string[] ProcessDynamicContextPopUpMenuItems(long controlNo) 
		{
			//called prior to displaying the Dynamic context popup menu
			return(null);
		}
    
	    /// <summary>
	    /// The default ignores the focus tab name and returns 0.
	    /// </summary>
	    public virtual int ProcessFocusTab( string focusTab)
		{
			return(0);
		}

	}

}
