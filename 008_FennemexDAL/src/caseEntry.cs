/*
 * Entity row with an int id, a parent id, an int number and explain and pinyin strings; no
 * property carries [Key], so which member is the key is left to whatever reads the annotations.
 */
using System.ComponentModel.DataAnnotations.Schema;

using System.ComponentModel.DataAnnotations;





namespace Fennemex.DAL
{
	public class caseEntry
	{
		private int _id;

		private int _parentId;

		private int _number;

		private string _explain;

		private string _pinyin;

		public int id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		/// <summary>
		/// Stored in column pid; because it is a non-nullable int, an unset parent reads as 0.
		/// </summary>
		[Column("pid")]
		public int parentId
		{
			get
			{
				return _parentId;
			}
			set
			{
				_parentId = value;
			}
		}

		public int number
		{
			get
			{
				return _number;
			}
			set
			{
				_number = value;
			}
		}

		public string explain
		{
			get
			{
				return _explain;
			}
			set
			{
				_explain = value;
			}
		}

		public string pinyin
		{
			get
			{
				return _pinyin;
			}
			set
			{
				_pinyin = value;
			}
		}
	}
}
