using System.Collections.ObjectModel;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
	/// <summary>
	/// Description of MaskPropertyPageController.
	/// </summary>
	
	class MaskPropertyPageController : PropertySheetController
	{
		static Collection<int> propertyPageNodes_ = new Collection<int>();

        unsafe public MaskPropertyPageController(Form parentForm,
                                           Engine *engine,
                                           AnyVariable *variable,
                                           int argumentNode,
                                           int argumentIndex,
                                           int operationID,
                                           bool reset) : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
			bool success_ = false;
			try 
			{
				numberPages_ = propertyPageNodes_.Count;
				menuType_ = menuType.labelMenu;
				SetPageTitle(propertyPageNodes_[0], "");
				AddProperties(propertyPageNodes_[0]);
				BuildPage();
				success_ = true;
			}
			finally 
			{
				if (success_ == false)
				{
					Dispose (true);
				}
			}
		}
		
		public static void AddNode(int node)
		{
			propertyPageNodes_.Add(node);
		}
		
        public override Collection<int> GetPropertyPageNodes()
        {
            return propertyPageNodes_;
        }
	}
}
