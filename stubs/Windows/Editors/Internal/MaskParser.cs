// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Infragistics.Windows.Editors.Internal
{
	#region MaskParser

	/// <summary>
	/// Turns a mask into the sections of a <see cref="XamMaskedEditor"/> and moves text in and out of them.
	/// </summary>
	/// <remarks>
	/// Mask syntax: '9' 'n' '#' 'A' 'a' '?' 'L' '&amp;' 'C' are placeholders (see <see cref="EditSection"/>); runs of 'n' (with a
	/// leading '-' for a sign) followed by '.' and 'n's make a number with a fraction; "mm" "dd" "yy"/"yyyy" are month, day, year;
	/// "hh", "mm" after the hour, "ss", "tt" are hour, minutes, seconds and AM/PM; '&gt;' / '&lt;' convert the following placeholders
	/// to upper / lower case; '\' makes the next character a literal; anything else is a literal. Tokens: {date}, {time},
	/// {longtime}, {datetime} (the culture's patterns), {number:-i.f}, {double:-i.f}, {currency:-i.f} (i integer and f fraction digits).
	/// </remarks>
	internal static class MaskParser
	{
		#region Parse

		internal static List<SectionBase> Parse(string mask, CultureInfo culture)
		{
			List<SectionBase> sections = new List<SectionBase>();

			if (string.IsNullOrEmpty(mask))
				return sections;

			StringBuilder literal = new StringBuilder();
			StringBuilder placeholders = new StringBuilder();
			StringBuilder cases = new StringBuilder();
			char caseMode = ' ';
			int i = 0;

			while (i < mask.Length)
			{
				char c = mask[i];

				if (c == '{')
				{
					int end = mask.IndexOf('}', i);
					if (end > i)
					{
						Flush(sections, literal, placeholders, cases);
						AppendToken(sections, mask.Substring(i + 1, end - i - 1), culture);
						i = end + 1;
						continue;
					}
				}

				if (c == '\\' && i + 1 < mask.Length)
				{
					FlushPlaceholders(sections, placeholders, cases);
					literal.Append(mask[i + 1]);
					i += 2;
					continue;
				}

				if (c == '>' || c == '<')
				{
					caseMode = caseMode == c ? ' ' : c;
					i++;
					continue;
				}

				int run = RunLength(mask, i);

				if (c == 'n' || (c == '-' && i + 1 < mask.Length && mask[i + 1] == 'n'))
				{
					Flush(sections, literal, placeholders, cases);

					bool signed = c == '-';
					if (signed)
						run = RunLength(mask, ++i);

					bool isFraction = sections.Count > 0 && sections[sections.Count - 1] is LiteralSection
						&& ((LiteralSection)sections[sections.Count - 1]).Literal == culture.NumberFormat.NumberDecimalSeparator
						&& sections.Count > 1 && sections[sections.Count - 2] is NumberSection;

					if (isFraction)
						sections.Add(new FractionPart(run));
					else
						sections.Add(new NumberSection(run, signed));

					i += run;
					continue;
				}

				if (c == '.' && sections.Count > 0 && sections[sections.Count - 1] is NumberSection && literal.Length == 0 && placeholders.Length == 0
					&& i + 1 < mask.Length && mask[i + 1] == 'n')
				{
					sections.Add(new LiteralSection(culture.NumberFormat.NumberDecimalSeparator));
					i++;
					continue;
				}

				SectionBase dateSection = CreateDateSection(c, run, sections);
				if (dateSection != null)
				{
					Flush(sections, literal, placeholders, cases);
					sections.Add(dateSection);
					i += run;
					continue;
				}

				if ("9#Aa?L&C".IndexOf(c) >= 0)
				{
					FlushLiteral(sections, literal);
					placeholders.Append(c);
					cases.Append(caseMode);
					i++;
					continue;
				}

				FlushPlaceholders(sections, placeholders, cases);
				literal.Append(c);
				i++;
			}

			Flush(sections, literal, placeholders, cases);
			return sections;
		}

		private static int RunLength(string text, int start)
		{
			int end = start;
			while (end < text.Length && text[end] == text[start])
				end++;

			return end - start;
		}

		private static SectionBase CreateDateSection(char c, int run, List<SectionBase> sections)
		{
			switch (c)
			{
				case 'm':
					if (run != 2)
						return null;

					foreach (SectionBase section in sections)
					{
						if (section is HourSection)
							return new MinuteSection(2);
					}

					return new MonthSection(2);
				case 'd':
					return run == 2 ? new DaySection(2) : null;
				case 'y':
					return run == 2 || run == 4 ? new YearSection(run) : null;
				case 'h':
					return run == 2 ? new HourSection(2) : null;
				case 's':
					return run == 2 ? new SecondSection(2) : null;
				case 't':
					return run == 2 ? new AMPMSection(2) : null;
			}

			return null;
		}

		private static void Flush(List<SectionBase> sections, StringBuilder literal, StringBuilder placeholders, StringBuilder cases)
		{
			FlushLiteral(sections, literal);
			FlushPlaceholders(sections, placeholders, cases);
		}

		private static void FlushLiteral(List<SectionBase> sections, StringBuilder literal)
		{
			if (literal.Length > 0)
			{
				sections.Add(new LiteralSection(literal.ToString()));
				literal.Length = 0;
			}
		}

		private static void FlushPlaceholders(List<SectionBase> sections, StringBuilder placeholders, StringBuilder cases)
		{
			if (placeholders.Length > 0)
			{
				sections.Add(new EditSection(placeholders.ToString(), cases.ToString()));
				placeholders.Length = 0;
				cases.Length = 0;
			}
		}

		#endregion //Parse

		#region AppendToken

		private static void AppendToken(List<SectionBase> sections, string token, CultureInfo culture)
		{
			string name = token;
			string spec = null;
			int colon = token.IndexOf(':');

			if (colon >= 0)
			{
				name = token.Substring(0, colon);
				spec = token.Substring(colon + 1);
			}

			DateTimeFormatInfo dtf = culture.DateTimeFormat;

			switch (name.Trim().ToLowerInvariant())
			{
				case "date":
					AppendDatePattern(sections, dtf.ShortDatePattern, culture);
					return;
				case "time":
					AppendDatePattern(sections, dtf.ShortTimePattern, culture);
					return;
				case "longtime":
					AppendDatePattern(sections, dtf.LongTimePattern, culture);
					return;
				case "datetime":
					AppendDatePattern(sections, dtf.ShortDatePattern, culture);
					sections.Add(new LiteralSection(" "));
					AppendDatePattern(sections, dtf.ShortTimePattern, culture);
					return;
				case "currency":
					sections.Add(new LiteralSection(culture.NumberFormat.CurrencySymbol));
					AppendNumber(sections, spec, culture);
					return;
				case "number":
				case "double":
					AppendNumber(sections, spec, culture);
					return;
			}

			throw new FormatException(string.Format("'{{{0}}}' is not a known mask token.", token));
		}

		private static void AppendNumber(List<SectionBase> sections, string spec, CultureInfo culture)
		{
			spec = (spec ?? "-9.2").Trim();

			bool signed = spec.StartsWith("-", StringComparison.Ordinal);
			if (signed)
				spec = spec.Substring(1);

			string[] parts = spec.Split('.');
			int integerDigits = parts[0].Length > 0 ? int.Parse(parts[0], CultureInfo.InvariantCulture) : 9;
			int fractionDigits = parts.Length > 1 && parts[1].Length > 0 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : 0;

			sections.Add(new NumberSection(Math.Max(1, integerDigits), signed));

			if (fractionDigits > 0)
			{
				sections.Add(new LiteralSection(culture.NumberFormat.NumberDecimalSeparator));
				sections.Add(new FractionPart(fractionDigits));
			}
		}

		private static void AppendDatePattern(List<SectionBase> sections, string pattern, CultureInfo culture)
		{
			StringBuilder literal = new StringBuilder();
			int i = 0;

			while (i < pattern.Length)
			{
				char c = pattern[i];
				int run = RunLength(pattern, i);
				SectionBase section = null;

				switch (c)
				{
					case 'd':
						if (run <= 2)
							section = new DaySection(2);
						break;
					case 'M':
						if (run <= 2)
							section = new MonthSection(2);
						break;
					case 'y':
						section = new YearSection(run == 2 ? 2 : 4);
						break;
					case 'h':
					case 'H':
						section = new HourSection(2);
						break;
					case 'm':
						section = new MinuteSection(2);
						break;
					case 's':
						section = new SecondSection(2);
						break;
					case 't':
						section = new AMPMSection(2);
						break;
					case '/':
						literal.Append(culture.DateTimeFormat.DateSeparator);
						i++;
						continue;
					case ':':
						literal.Append(culture.DateTimeFormat.TimeSeparator);
						i++;
						continue;
					case '\'':
					case '"':
						int end = pattern.IndexOf(c, i + 1);
						if (end < 0)
							end = pattern.Length;

						literal.Append(pattern, i + 1, end - i - 1);
						i = end + 1;
						continue;
					case '\\':
						if (i + 1 < pattern.Length)
							literal.Append(pattern[i + 1]);

						i += 2;
						continue;
				}

				if (section != null)
				{
					if (literal.Length > 0)
					{
						sections.Add(new LiteralSection(literal.ToString()));
						literal.Length = 0;
					}

					sections.Add(section);
				}
				else if (c != 'd' && c != 'M')
					literal.Append(c, run);

				i += run;
			}

			if (literal.Length > 0)
				sections.Add(new LiteralSection(literal.ToString()));
		}

		#endregion //AppendToken

		#region Fill

		/// <summary>
		/// Puts text into the sections: characters go to the edit positions in order, literals of the text are matched with
		/// the mask's literals, the prompt and pad characters leave a position empty. Throws if the text does not fit.
		/// </summary>
		internal static void Fill(IList<SectionBase> sections, string text, char promptChar, char padChar, CultureInfo culture)
		{
			foreach (SectionBase section in sections)
				section.Clear();

			if (string.IsNullOrEmpty(text))
				return;

			string groupSeparator = culture.NumberFormat.NumberGroupSeparator;
			int p = 0;

			for (int s = 0; s < sections.Count; s++)
			{
				SectionBase section = sections[s];
				LiteralSection literal = section as LiteralSection;

				if (literal != null)
				{
					if (string.CompareOrdinal(text, p, literal.Literal, 0, literal.Literal.Length) == 0)
						p += literal.Literal.Length;

					continue;
				}

				LiteralSection next = s + 1 < sections.Count ? sections[s + 1] as LiteralSection : null;
				StringBuilder entered = new StringBuilder();

				while (p < text.Length && entered.Length < section.Length)
				{
					char c = text[p];

					if (next != null && next.Literal.Length > 0 && string.CompareOrdinal(text, p, next.Literal, 0, next.Literal.Length) == 0
						&& !section.IsValidChar(c, entered.Length))
						break;

					if (c == promptChar || (c == padChar && !section.IsValidChar(c, entered.Length)))
					{
						entered.Append('\0');
						p++;
						continue;
					}

					int position = section.IsRightAligned ? section.Length - 1 : entered.Length;
					if (section.IsValidChar(c, position) || section.IsValidChar(c, entered.Length))
					{
						entered.Append(c);
						p++;
						continue;
					}

					if (char.IsWhiteSpace(c) || (groupSeparator.Length > 0 && groupSeparator[0] == c && section is NumberSection))
					{
						p++;
						continue;
					}

					throw new FormatException(string.Format("'{0}' does not fit the mask at position {1}.", c, p + 1));
				}

				string value = entered.ToString();

				// right-aligned sections line up what was typed (without leading empty positions) at their end
				if (section.IsRightAligned)
					value = value.Trim('\0');

				section.SetEntered(value);
			}

			for (; p < text.Length; p++)
			{
				char c = text[p];
				if (c != promptChar && c != padChar && !char.IsWhiteSpace(c))
					throw new FormatException(string.Format("The text is longer than the mask: '{0}' at position {1}.", c, p + 1));
			}
		}

		#endregion //Fill

		#region GetText

		/// <summary>
		/// The text of all sections for the mode.
		/// </summary>
		internal static string GetText(IEnumerable<SectionBase> sections, MaskMode mode, char promptChar, char padChar)
		{
			StringBuilder sb = new StringBuilder();

			foreach (SectionBase section in sections)
				sb.Append(section.GetText(mode, promptChar, padChar));

			return sb.ToString();
		}

		#endregion //GetText
	}

	#endregion //MaskParser
}
