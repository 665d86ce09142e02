/*
 * Entity row with an int key marked by [Key] for a mapper, a name string and a nullable isEnable
 * flag; every setter stores its value unchecked.
 */
using System.ComponentModel.DataAnnotations;



namespace Fennemex.DAL
{
	public class advancefeature
	{
		private int _id;

		private string _name;

		private int? _isEnable;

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

		public string name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public int? isEnable
		{
			get
			{
				return _isEnable;
			}
			set
			{
				_isEnable = value;
			}
		}
	}
}
