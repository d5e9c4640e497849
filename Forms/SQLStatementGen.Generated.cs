/*
 * Per-form hooks of a partial class that builds the SQL for storing form values. For each of the
 * form classes P_KOMP_1, P_18B_1, P_2198, P_2198_1 and P_2198_2 there is a binding method and a
 * command method. Each one tests the runtime type of the object passed in. In the code here the
 * bodies under those tests are empty, so comm and info are left as they came.
 */
using System.Data.SqlClient;
using System.Security.Cryptography;
using CoreDataBase;
using CoreUtilities;

namespace Forms
{
	/// <summary>
	/// Contains methods to generate all the extensive SQLStatements needed
	/// regarding inserting a new multipage into a form (in FileDBStoredValues etc)
	/// </summary>
	public partial class SQLStatementGen
	{


//==========================================
		//P_KOMP_1 methods
//==========================================





		private void P_KOMP_1_GenerateDBBindingStatement(SqlCommand comm, System.Windows.Controls.ContentControl objToBind, DBStoringRelatedInfo info) 
		{	
			// The is test matches P_KOMP_1 and any class derived from it.
			if (objToBind is Forms.P_KOMP_1)
			{
				
			}
		}

		private void P_KOMP_1_HandleCommand(SqlCommand comm, System.Windows.Controls.ContentControl objToBind, DBStoringRelatedInfo info)
		{	
			if (objToBind is Forms.P_KOMP_1)
			{
			}
		}
//==========================================
		//P_18B_1 methods
//==========================================






		private void P_18B_1_GenerateDBBindingStatement(SqlCommand comm, System.Windows.Controls.ContentControl objToBind, DBStoringRelatedInfo info) 
		{	
			// The is test matches P_18B_1 and any class derived from it.
			if (objToBind is Forms.P_18B_1)
			{
				
			}
		}

		private void P_18B_1_HandleCommand(SqlCommand comm, System.Windows.Controls.ContentControl objToBind, DBStoringRelatedInfo info)
		{	
			if (objToBind is Forms.P_18B_1)
			{
			}
		}
//==========================================
		//P_2198 methods
//==========================================




		private void P_2198_GenerateDBBindingStatement(SqlCommand comm, System.Windows.Controls.ContentControl objToBind, DBStoringRelatedInfo info) 
		{	
			// P_2198 is declared outside the Forms namespace, so it is named without a prefix.
			// Because P_2198_1 and P_2198_2 derive from it, this test is also true for objects of
			// those two pages.
			if (objToBind is P_2198)
			{
				
			}
		}

		private void P_2198_HandleCommand(SqlCommand comm, System.Windows.Controls.ContentControl objToBind, DBStoringRelatedInfo info)
		{	
			if (objToBind is P_2198)
			{
			}
		}
//==========================================
		//P_2198_1 methods
//==========================================




		private void P_2198_1_GenerateDBBindingStatement(SqlCommand comm, System.Windows.Controls.ContentControl objToBind, DBStoringRelatedInfo info) 
		{	
			// Only P_2198_1 objects, or classes derived from them, pass this test.
			if (objToBind is Forms.P_2198_1)
			{
				
			}
		}

		private void P_2198_1_HandleCommand(SqlCommand comm, System.Windows.Controls.ContentControl objToBind, DBStoringRelatedInfo info)
		{	
			if (objToBind is Forms.P_2198_1)
			{
			}
		}
//==========================================
		//P_2198_2 methods
//==========================================




		private void P_2198_2_GenerateDBBindingStatement(SqlCommand comm, System.Windows.Controls.ContentControl objToBind, DBStoringRelatedInfo info) 
		{	
			// Only P_2198_2 objects, or classes derived from them, pass this test.
			if (objToBind is Forms.P_2198_2)
			{
				
			}
		}

		private void P_2198_2_HandleCommand(SqlCommand comm, System.Windows.Controls.ContentControl objToBind, DBStoringRelatedInfo info)
		{	
			if (objToBind is Forms.P_2198_2)
			{
			}
		}
	}
}
