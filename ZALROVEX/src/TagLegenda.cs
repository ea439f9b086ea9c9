/*
 * Pairs a DxfToShape object with a tag string through plain read-write properties that do no
 * checks; both stay null until set.
 */
namespace ZALROVEX
{
	/// <summary>
	/// Summary description for TagLegenda.
	/// </summary>
	internal class TagLegenda
	{
		private DxfToShape m_DXF;
		private string m_Tag;

		public DxfToShape DXF
		{
			get{ return m_DXF; }
			set	{m_DXF = value;	}
		}
		public string Tag
		{
			get{return m_Tag;}
			set{m_Tag = value;}
		}

		public TagLegenda()
		{

		}
	}
}
