/*
 * Models one quote list row for serialization. A RowElement holds optional value, text and spacer
 * parts plus its row index, and a value part carries an instrument and a list of per-column
 * comments built through AddComment. Which kind a row is follows from which part is non-null.
 */
using System.Collections.Generic;

namespace MarketManager.Ui.Quotelist.Serialize
{
	/// <summary>
	/// Nothing keeps the three parts exclusive, so more than one of the Is properties can be true
	/// for the same row.
	/// </summary>
	public class RowElement
	{
		#region Member

		ValueRowElement valueRowElement;
		TextRowElement textRowElement;
		SpacerRowElement spacerRowElement;

		int rowIndex = 0;
		#endregion

		#region Public - Accesser

		public ValueRowElement ValueRowElement
		{
			get { return this.valueRowElement; }
			set { this.valueRowElement = value; }
		}

		public TextRowElement TextRowElement
		{
			get { return this.textRowElement; }
			set { this.textRowElement = value; }
		}

		public bool IsValueRowElement
		{
			get { return this.valueRowElement != null; }
		}

		public bool IsTextRowElement
		{
			get { return this.textRowElement != null; }
		}

		public bool IsSpacerRowElement
		{
			get { return this.spacerRowElement != null; }
		}

		public SpacerRowElement SpacerRowElement
		{
			get { return spacerRowElement; }
			set { spacerRowElement = value; }
		}

		public int RowIndex
		{
			get { return this.rowIndex; }
			set { this.rowIndex = value; }
		}
		#endregion

		#region Public - Methods

		/// <summary>
		/// Each Add method creates a fresh part and replaces any existing one, so calling
		/// AddValueRowElement again drops the earlier instrument and comments.
		/// </summary>
		public void AddValueRowElement()
		{
			this.valueRowElement = new ValueRowElement();
		}

		public void AddTextRowElement()
		{
			this.textRowElement = new TextRowElement();
		}

		public void AddSpacerRowElement()
		{
			this.spacerRowElement = new SpacerRowElement();
		}
		#endregion
	}
	public class Comment
	{
		#region Instance - Variables

		string fieldName;
		string text;
		#endregion

		#region Public - Accessors

		public string FieldName
		{
			get { return this.fieldName; }
			set { this.fieldName = value; }
		}

		public string Text
		{
			get { return text; }
			set { text = value; }
		}
		#endregion

	}

	public class ValueRowElement
	{
		#region Instance - Variables

		/// <summary>
		/// Stays null until the first AddComment call or an explicit set, so code reading it has to
		/// allow for null.
		/// </summary>
		List<Comment> commentList;

		string instrument;
		#endregion

		#region Public - Accessors

		public List<Comment> CommentList
		{
			get { return this.commentList; }
			set { this.commentList = value; }
		}

		/// <summary>
		/// Appends without looking for an existing entry, so two calls with the same column field
		/// name leave two comments in the list.
		/// </summary>
		public void AddComment(string columnFieldName, string text)
		{
			if (this.commentList == null)
				this.commentList = new List<Comment>();

			Comment comment = new Comment();
			comment.FieldName = columnFieldName;
			comment.Text = text;

			this.commentList.Add(comment);
		}

		public string Instrument
		{
			get { return instrument; }
			set { instrument = value; }
		}
		#endregion

	}

	public class SpacerRowElement
	{

	}
}
