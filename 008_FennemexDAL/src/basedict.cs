/*
 * Entity row keyed by id through [Key], holding category, label and value strings and an int sort;
 * nothing here enforces ordering or uniqueness.
 */
using System.ComponentModel.DataAnnotations.Schema;

using System.ComponentModel.DataAnnotations;





namespace Fennemex.DAL
{
	public class basedict
	{
		private int _id;

		private string _category;

		private string _label;

		private string _value;

		private int _sort;

		[Key]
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

		public string category
		{
			get
			{
				return _category;
			}
			set
			{
				_category = value;
			}
		}

		public string label
		{
			get
			{
				return _label;
			}
			set
			{
				_label = value;
			}
		}

		public string value
		{
			get
			{
				return _value;
			}
			set
			{
				// Inside a setter, value is the incoming argument, not the value property, so this
				// line assigns the field rather than recursing.
				_value = value;
			}
		}

		public int sort
		{
			get
			{
				return _sort;
			}
			set
			{
				_sort = value;
			}
		}
	}
}
