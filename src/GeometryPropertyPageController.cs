/*
 * Builds a geometry property sheet from a list of nodes that every instance shares and that
 * AddNode fills.
 */
using System.Windows.Forms;
using System.Collections.ObjectModel;
using Viz;


namespace obroRex
{
	internal class GeometryPropertyPageController : PropertySheetController
	{
		static Collection<int> propertyPageNodes_ = new Collection<int>();

		static public void AddNode(int node)
		{
			propertyPageNodes_.Add(node);
		}

		public override Collection<int> GetPropertyPageNodes()
		{
			return propertyPageNodes_;
		}

		public unsafe GeometryPropertyPageController(Form parentForm, Engine * engine, AnyVariable * variable, int argumentNode, int argumentIndex, int operationID ,bool reset):
			base(parentForm, engine,variable, argumentNode, argumentIndex, operationID,reset)
		{

			numberPages_ = propertyPageNodes_.Count;
			menuType_ = menuType.GEOMETRYPROPERTYSHEET;

			// AddNode must have run at least once before construction, because an empty list makes
			// this index throw. Only the first node's page is titled and filled here.
			SetPageTitle(propertyPageNodes_[0],"");
			AddProperties(propertyPageNodes_[0]);
			
			BuildPage();

		}

	}
}
