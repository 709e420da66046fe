/*
 * Loads stage layouts from Def/StageData.xml on the first read of Stagedatas and caches them in a
 * static list. Each stage element becomes a StageData whose data list holds one Data per yu child,
 * built from its type, x and y attributes.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Xml;
using System.Collections.Generic;

namespace MoriyaNoGolf.Def
{
	public class Data
	{
		public YukkuriType type;
		public double x;
		public double y;
	}
	public class StageData
	{
		public static List<StageData> stagedatas = null;
		
		public List<Data> data;
		private static void init()
		{
			using( XmlReader reader = XmlReader.Create( "Def/StageData.xml") )
			{
				XElement list = XElement.Load( reader );

				var stagedata = list.Elements("stage").Select(el => new StageData()
				   {
					   data = el.Elements("yu").Select(datas => new Data()
					   {
						   type = (YukkuriType)Enum.Parse(typeof(YukkuriType), (string)datas.Attribute("type") , true),
						   x = (double)datas.Attribute("x"),
						   y = (double)datas.Attribute("y")
					   }).ToList()
				   });

				stagedatas = stagedata.ToList();
			}
		}

		public static List<StageData> Stagedatas
		{
			get
			{
				if ( stagedatas == null ) init();
				return stagedatas;
			}
		}

	}
}
