/*
 * Decides which form controls apply under the current mode, reading the fifth underscore-separated
 * segment of a control name as its mode. GetShouldUse checks that segment against CurrentFormMode
 * and, for a control without one, looks for a mode-suffixed version of it on a WPF Canvas. Each
 * construction replaces the shared static instance.
 */
using System;
using System.Windows.Controls;

namespace CoreFormMode {
   public class FormMode {
      public static FormMode staticInstance;
      private string currentFormMode = "";

      public FormMode()
      {
          staticInstance = this;
      }
      

      public string GetModeOfControl(string controlName) {
         string[] splitString = controlName.Split('_');
         string modeName = "";
         if(splitString.Length > 4)
         {
             modeName = splitString[4];
         }
         return modeName;
      }

      /// <summary>
      /// A control without a mode segment is used unless a mode is set and a version named with
      /// that mode exists; with mode "Edit", "a_b_c_d" is skipped if "a_b_c_d_Edit" is found.
      /// </summary>
      public bool GetShouldUse(string controlName, Canvas canvas) {
         string[] splitString = controlName.Split('_');
         string modeName = "";
         if(splitString.Length > 4)
         {
             modeName = splitString[4];
         }

         if(modeName == "")
         {
             if(CurrentFormMode != "")
             {
                 var shouldNotUse = canvas.FindName(controlName + "_" + CurrentFormMode);
                 if (shouldNotUse == null)
                 {
                     return true;
                 }
             }
             else
             {
                 return true;
             }
         }
         else if(modeName == CurrentFormMode)
         {
             return true;
         }

         return false;
      }

      public void SetNewMode(string mode) {
         CurrentFormMode = mode;
      }

      public string GetNormalControlName(string controlName) {
        string currentControlName = "";
        string[] splitString = controlName.Split('_');
        if (splitString.Length >= 4)
        {
            // Drops any mode segment, so "a_b_c_d_Edit" becomes "a_b_c_d"; names with fewer than
            // four segments give an empty string.
            currentControlName = splitString[0] + "_" + splitString[1] + "_" + splitString[2] + "_" + splitString[3];
        }

        return currentControlName;
      }

      public string CurrentFormMode {
         get {
            return this.currentFormMode;
         }
         set {
            this.currentFormMode = value;
         }
      }

      public static FormMode StaticInstance {
         get {
            return staticInstance;
         }
      }
   }
}
