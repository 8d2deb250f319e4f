// Part of the engine stand-in (UnityEngine): AndroidJavaClass/AndroidJavaObject, only java/util/Locale,
// answered from the current .NET culture.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// The locale this object stands for (java/util/Locale instances).
		internal CultureInfo locale;

		internal AndroidJavaObject (CultureInfo locale) { this.locale = locale; }

		public T Call<T> (string methodName, params object[] args)
		{
			if (locale != null && methodName == "getDisplayLanguage")
				return (T)(object)DisplayLanguage(locale);
			throw new NotSupportedException("AndroidJavaObject.Call " + methodName);
		}

		// The language's English name ("Japanese" under ja-JP); only English display names are known,
		// which is what the caller asks for (it passes Locale.US).
		static string DisplayLanguage (CultureInfo c)
		{
			while (!c.IsNeutralCulture && c.Parent != CultureInfo.InvariantCulture && !c.Equals(c.Parent)) c = c.Parent;
			if (c.Equals(CultureInfo.InvariantCulture)) return "English";
			string name = c.EnglishName;
			int paren = name.IndexOf(" (");
			return paren > 0 ? name.Substring(0, paren) : name;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaClass (string className) : base(null)
		{
			if (className != "java/util/Locale" && className != "java.util.Locale")
				throw new NotSupportedException("AndroidJavaClass " + className);
			this.className = className;
		}

		public T CallStatic<T> (string methodName, params object[] args)
		{
			if (methodName == "getDefault") return (T)(object)new AndroidJavaObject(CultureInfo.CurrentCulture);
			throw new NotSupportedException(className + "." + methodName);
		}

		public T GetStatic<T> (string fieldName)
		{
			if (fieldName == "US") return (T)(object)new AndroidJavaObject(new CultureInfo("en-US"));
			throw new NotSupportedException(className + "." + fieldName);
		}
	}
}
