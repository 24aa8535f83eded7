/*
 * Parses command-line arguments of the form /name:value into an ordered list of name-value pairs.
 * It also reads such lines from any file named by an argument that starts with @. Pairs are read
 * back by name or by position, and a name that appears twice keeps its first position but takes
 * the last value. Name lookups are case-sensitive.
 */
using System;
using System.Collections;
using System.IO;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Encapsulates a variable and it's value.
	/// </summary>
	public class VVPair : IDisposable
	{
		public VVPair()
		{

		}
		public VVPair(string variable, string value)
		{
			_var = variable;
			_val = value;
		}

		public string Variable
		{
			get
			{
				return _var;
			}
		}
		public string Value
		{
			get
			{
				return _val;
			}
			set
			{
				_val = value;
			}
		}

		/// <summary>
		/// Sets both strings to null, so a disposed pair reads back null rather than empty.
		/// </summary>
		public void Dispose()
		{
			_var = null;
			_val = null;
		}

		private string _var = string.Empty;
		private string _val = string.Empty;
	}

	/// <summary>
	/// A list of name-value pairs
	/// </summary>
	internal class VVPairs:CollectionBase, IDisposable
	{
		internal VVPairs()
		{

		}

		/// <summary>
		/// A repeated name keeps its first position but takes the newer value.
		/// </summary>
		public void Add(string variable, string value)
		{
			foreach(VVPair pair in List)
			{
				if(pair.Variable == variable)
				{
					// reassign value
					pair.Value = value;
					return;
				}
			}

			VVPair avvp = new VVPair(variable,value);
			List.Add(avvp);
		}

		public VVPair this[string variable]
		{
			get
			{
				foreach(VVPair pair in List)
					if(pair.Variable == variable) return pair;

				// A missing name yields a new pair with an empty name and value instead of null.
				// Use Exists to tell the two cases apart.
				return new VVPair();
			}
		}


		public VVPair this[int index]
		{
			get
			{
				return (VVPair)List[index];
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			foreach(VVPair pair in List)
				pair.Dispose();

			List.Clear();
		}

		#endregion
	}

	/// <summary>
	/// Encapsulates an argument/value pair parser.  A file name can be prefixed with '@' to load
	/// the parameters from a file.
	/// </summary>
	public class ArgParser : IDisposable
	{

		#region Constants
		private const string FILE_SPECIFIER = "@";
		#endregion

		#region Constructors
		/// <summary>
		/// Construct parser with slash delimiter and colon variable/value delimiter.
		/// </summary>
		/// <param name="args"></param>
		public ArgParser(string[] args):
			this(args,'/',':')
		{
		}

		private VVPairs _pairs = new VVPairs();

		public ArgParser(string[] args, char argDelimiter, char valueDelimiter)
		{
			if(args.Length != 0)
			{
				// store parameters here
				ArrayList parameters = new ArrayList();

				foreach(string arg in args)
				{
					// check if we have a file passed
					if(arg.IndexOf(FILE_SPECIFIER)==0)
					{
						// The @ must be the first character, and a file that does not exist is
						// skipped without error. The file's lines are inserted where the @
						// argument sits, so later arguments override them.
						string fileName = arg.Substring(1);
						if(File.Exists(fileName))
							ParseFile(fileName,argDelimiter,parameters);
					}
						// single parameter
					else if(arg.Trim().IndexOf(argDelimiter.ToString())==0)
						parameters.Add(arg.Substring(1));
				}

				foreach(string parameter in parameters)
				{
					if(parameter.Length > 0)
					{
						// check for variable/value
						int i = parameter.IndexOf(valueDelimiter.ToString());

						string variable = string.Empty;
						string value = string.Empty;
						if(i > 0)
						{
							variable = parameter.Substring(0,i);
							if(i+1 < parameter.Length)
								value = parameter.Substring(i+1);
						}
						else
							variable = parameter;

						_pairs.Add(variable,value);
					}
				}
			}
		}
		#endregion

		#region Methods
		public bool Exists(string variable)
		{
			foreach(VVPair pair in _pairs)
				if(pair.Variable == variable) return true;

			return false;
		}

		/// <summary>
		/// Reads the whole file, splits it on \n and trims each line, which also drops \r. Only
		/// lines that start with argDelimiter are kept, and @ lines inside the file are not
		/// followed.
		/// </summary>
		private void ParseFile(string fileName, char argDelimiter, ArrayList parameters)
		{
			// instantiate stream
			StreamReader sr = new StreamReader(fileName);

			// read the entire file and split on line feed
			string[] arrLines = sr.ReadToEnd().Split('\n');
			sr.Close();

			foreach(string line in arrLines)
			{
				string trimmed = line.Trim();
				if(trimmed.IndexOf(argDelimiter.ToString())==0)
					parameters.Add(trimmed.Substring(1));

			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Indexer returns VVPair if one exists
		/// </summary>
		public VVPair this[string variable]
		{
			get
			{
				return _pairs[variable];
			}
		}

		/// <summary>
		/// Indexer returns VVPair object by position index
		/// </summary>
		public VVPair this[int index]
		{
			get
			{
				return _pairs[index];
			}
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Leaves _pairs null, so the indexers and Exists throw afterwards.
		/// </summary>
		public void Dispose()
		{
			_pairs.Dispose();
			_pairs = null;
		}

		#endregion

	}
}
