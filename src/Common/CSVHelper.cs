/*
 * Splits CSV text into rows and each row into trimmed fields, handling quoted fields that contain
 * doubled quotes.
 */
using System.Collections.Generic;

namespace Common
{
	public class CSVHelper
	{	
		public static List<CSVRow> ReadCSV( string csvString ) 
		{
			// Turning \r into \n makes \r\n leave an empty entry, which RemoveEmptyEntries drops;
			// whitespace-only rows are skipped below.
			string[] rows = csvString.Replace( "\r", "\n" ).Split( new string[]{ "\n" }, System.StringSplitOptions.RemoveEmptyEntries );
			List<CSVRow> result = new List<CSVRow>();
			
			foreach( string row in rows )
			{
                if (row.Trim() == string.Empty)
                    continue;

				result.Add( new CSVRow( row.Trim() ) );
			}
			
			return result;
		}
	}
	
	public class CSVRow
	{
		public string RowText;
		public List<string> Elements;
		
		public CSVRow( string row ) 
		{
			RowText = row;
			Elements = new List<string>();
				
			int cntr = 0;
			int index = 0;
			
			while( cntr < RowText.Length )
			{
				string element;
				
				// Quoted field: a pair of quotes is kept as one quote, and the field ends at a
				// lone quote. Any text after that quote, up to the next comma, is discarded.
				if( RowText[ cntr ] == '\"' )
				{
					cntr++;
				
					int start = cntr;
					for( ; cntr < RowText.Length; cntr++ )
					{
						if( RowText[ cntr ] == '\"' )
						{
							cntr++;
							if( cntr >= RowText.Length || RowText[ cntr ] != '\"' )
							{
								cntr--;
								break;
							}
						}
					}
				
					element = RowText.Substring( start, cntr - start );
					element = element.Replace( "\"\"", "\"" );
				}
				else
				{
					int start = cntr;
					for( ; cntr < RowText.Length && RowText[ cntr ] != ','; cntr++ );
				
					element = RowText.Substring( start, cntr - start );
				}

				if( index < Elements.Count )
				{
					Elements[ index ] = element.Trim();
				}
				else
				{
					Elements.Add( element.Trim() );
				}
				index++;
				
				for( ; cntr < RowText.Length && RowText[ cntr ] != ','; cntr++ );
				if( cntr < RowText.Length ) cntr++;

                // A trailing comma yields a final empty field. Example: a,"b ""c""", gives a, b
                // "c" and an empty string.
                if (cntr == RowText.Length && RowText[cntr - 1] == ',')
                {
                    if (index < Elements.Count)
                    {
                        Elements[index] = string.Empty;
                    }
                    else
                    {
                        Elements.Add(string.Empty);
                    }
                    index++;
                }

			}

            while (Elements.Count > index)
                Elements.RemoveAt(index);
		}
	}
}
