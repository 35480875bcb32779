/*
 * Parses a list like "sum: {0:N2}, avg: {0}" into a case-insensitive map of calculation name to
 * format string; that example gives sum→"{0:N2}" and avg→"{0}". The text is scanned one character
 * at a time through three states. A colon ends a name, and a comma outside braces ends a format.
 * Braces are tracked so colons and commas inside them don't split the entry. Doubled braces and
 * characters after a backslash are skipped. On the first error, parsing stops and a localized
 * message is stored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	internal class SummaryStringFormatsParser
	{
		#region ParseState

		enum ParseState
		{
			ParsingCalcName,
			ParsingFormat,
			InsideFormatBracket,
		}

		#endregion // ParseState

		#region Data

		Dictionary<string, string> _calcFormats;
		string _parseErrorText;

		#endregion // Data

		#region Methods

		#region Public

		/// <summary>
		/// The dictionary is returned even when parsing failed, so it may hold the entries parsed
		/// before the error; errorText is null on success.
		/// </summary>
		internal static Dictionary<string, string> Parse( string calcStringFormats, out string errorText )
		{
			SummaryStringFormatsParser parser = new SummaryStringFormatsParser( );
			parser.ParseHelper( calcStringFormats );
			errorText = parser._parseErrorText;
			return parser._calcFormats;
		}

		internal static bool IsValid( string calcStringFormats, out string errorText )
		{
			Dictionary<string, string> calcFormats = Parse( calcStringFormats, out errorText );
			// Parse returns a dictionary even on failure, so success also needs at least one entry
			// and no error text.
			return null != calcFormats && calcFormats.Count > 0 && string.IsNullOrEmpty( errorText );
		}

		#endregion // Public

		#region Private

		bool ParseHelper( string calcStringFormats )
		{
			this._calcFormats = new Dictionary<string, string>( StringComparer.CurrentCultureIgnoreCase );
			return ParseImpl( calcStringFormats );
		}

		bool ParseImpl( string calcStringFormats )
		{
			Debug.Assert( null != this._calcFormats );
			ParseState state = ParseState.ParsingCalcName;
			string currentCalcName = null;
			int lastStartIndex = 0;
			int i;
			for ( i = 0; i < calcStringFormats.Length; i++ )
			{
				char chr = calcStringFormats[i];
				switch ( chr )
				{
					// The escaped character is skipped by the scan, but the backslash stays in the
					// stored text because nothing is unescaped.
					case '\\':
						i++;
						continue;
					case ':':
						if ( state == ParseState.ParsingCalcName )
						{
							// A colon at the very start, or right after a comma, gives a
							// zero-length name.
							int length = i - lastStartIndex;
							if ( length <= 0 )
							{
								this.SetInvalidCharacterError( chr, i, calcStringFormats );
								return false;
							}
							currentCalcName = calcStringFormats.Substring( lastStartIndex, length ).Trim( );
							if ( string.IsNullOrEmpty( currentCalcName ) )
							{
								this.SetInvalidCharacterError( chr, i, calcStringFormats );
								return false;
							}
							state = ParseState.ParsingFormat;
							lastStartIndex = i + 1;
							continue;
						}
						continue;
					case '{':
						// "{{" is a literal brace and does not change the state.
						if ( i + 1 < calcStringFormats.Length && calcStringFormats[i + 1] == '{' )
						{
							i++;
							continue;
						}
						// A second '{' before the first is closed is an error, because nested
						// brackets are not allowed.
						if ( state == ParseState.InsideFormatBracket )
						{
							this.SetInvalidCharacterError( chr, i, calcStringFormats );
							return false;
						}
						// A '{' while a name is being read is simply part of the name.
						if ( state == ParseState.ParsingFormat )
							state = ParseState.InsideFormatBracket;
						continue;
					case '}':
						if ( i + 1 < calcStringFormats.Length && calcStringFormats[i + 1] == '}' )
						{
							i++;
							continue;
						}
						// A '}' with no open '{' in the format is an error.
						if ( state == ParseState.ParsingFormat )
						{
							this.SetInvalidCharacterError( chr, i, calcStringFormats );
							return false;
						}
						if ( state == ParseState.InsideFormatBracket )
							state = ParseState.ParsingFormat;
						continue;
					// A comma inside braces, or inside a name, does not end the entry.
					case ',':
						if ( state == ParseState.ParsingFormat )
						{
							int length = i - lastStartIndex;
							if ( length <= 0 )
							{
								this.SetFormatMissingError( i, calcStringFormats );
								return false;
							}
							string format = calcStringFormats.Substring( lastStartIndex, length ).Trim( );
							if ( string.IsNullOrEmpty( format ) )
							{
								this.SetFormatMissingError( i, calcStringFormats );
								return false;
							}
							this.AddCalcFormat( currentCalcName, format );
							currentCalcName = null;
							state = ParseState.ParsingCalcName;
							lastStartIndex = i + 1;
							break;
						}
						break;
				}
			}
			switch ( state )
			{
				// Ending while a name is being read (empty input, a trailing comma, or a name with
				// no colon) is reported as a missing format.
				case ParseState.ParsingCalcName:
					this.SetFormatMissingError( i, calcStringFormats );
					return false;
				case ParseState.InsideFormatBracket:
					// The input ended with an unclosed '{'.
					this._parseErrorText = DataPresenterBase.GetString( "InvalidSummaryStringFormats_1", calcStringFormats );
					return false;
				case ParseState.ParsingFormat:
					int finalLength = i - lastStartIndex;
					if ( finalLength <= 0 )
					{
						this.SetFormatMissingError( i, calcStringFormats );
						return false;
					}
					string finalFormat = calcStringFormats.Substring( lastStartIndex, finalLength ).Trim( );
					if ( string.IsNullOrEmpty( finalFormat ) )
					{
						this.SetFormatMissingError( i, calcStringFormats );
						return false;
					}
					this.AddCalcFormat( currentCalcName, finalFormat );
					return true;
			}
			return false;
		}

		void SetFormatMissingError( int index, string calcStringFormats )
		{
			this._parseErrorText = DataPresenterBase.GetString( "InvalidSummaryStringFormats_3", index, calcStringFormats );
		}

		void SetInvalidCharacterError( char chr, int index, string calcStringFormats )
		{
			this._parseErrorText = DataPresenterBase.GetString( "InvalidSummaryStringFormats_2", chr, index, calcStringFormats );
		}

		void AddCalcFormat( string calcName, string format )
		{
			// Duplicate names, compared ignoring case, overwrite each other, so the last one wins.
			this._calcFormats[calcName.Trim( )] = format.Trim( );
		}

		#endregion // Private

		#endregion // Methods
	}
}
