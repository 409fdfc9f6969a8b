/*
 * Converts objects to and from DataContractSerializer XML strings, and int lists to and from
 * pipe-terminated text.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;



namespace Zalmera
{
	public class Utils
	{
		public static string Serialize(object obj)
		{
			string result;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (StreamReader streamReader = new StreamReader(memoryStream))
				{
					DataContractSerializer dataContractSerializer = new DataContractSerializer(obj.GetType());
					dataContractSerializer.WriteObject(memoryStream, obj);
					memoryStream.Position = 0L;
					// The stream is rewound after writing so the reader sees the whole XML
					// document.
					result = streamReader.ReadToEnd();
				}
			}
			return result;
		}

		public static T Deserialize<T>(string xmlString)
		{
			// Empty or whitespace-only text returns default(T) instead of being parsed.
			if (xmlString.Trim().Length == 0)
			{
				return default(T);
			}
			Stream stream = new MemoryStream();
			T result;
			try
			{
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(xmlString);
				stream.Write(bytes, 0, bytes.Length);
				stream.Position = 0L;
				DataContractSerializer dataContractSerializer = new DataContractSerializer(typeof(T));
				result = (T)dataContractSerializer.ReadObject(stream);
			}
			finally
			{
				if (stream != null)
				{
					stream.Dispose();
				}
			}
			return result;
		}

		public static string ConvertIntListToString(System.Collections.Generic.List<int> list)
		{
			string text = string.Empty;
			for (int i = 0; i < list.Count; i++)
			{
				// Every value, including the last, is followed by '|': [1, 2] gives "1|2|", and an
				// empty list gives an empty string.
				text = text + list[i] + "|";
			}
			return text;
		}

		public static System.Collections.Generic.List<int> ConvertStringToIntList(string str)
		{
			System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
			string[] array = str.Split(new char[]
			{
				'|'
			});
			// Skips the final piece, which is the empty one after the trailing '|', so "1|2|"
			// gives [1, 2]. Any other non-numeric piece makes int.Parse throw.
			for (int i = 0; i < array.Length - 1; i++)
			{
				list.Add(int.Parse(array[i]));
			}
			return list;
		}
	}
}
