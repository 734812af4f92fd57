/*
 * Three row lists for heroes, equipment and runes, each row holding a grade, group and didx. There
 * are no lookup methods, and each list starts empty.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	public class HeroAscensionNavi
	{
		public class Heronavi
		{
			public int grade = 0;
			public int group = 0;
			public int didx = 0;

		}

		public class Equipnavi
		{
			public int grade = 0;
			public int group = 0;
			public int didx = 0;

		}

		public class Runenavi
		{
			public int grade = 0;
			public int group = 0;
			public int didx = 0;

		}

		public List<Heronavi> heronavi = new List<Heronavi>();
		public List<Equipnavi> equipnavi = new List<Equipnavi>();
		public List<Runenavi> runenavi = new List<Runenavi>();
		
	}


}
