/*
 * Holds a lazily created single store of game data. The store is loaded on first access from XML
 * kept under one PlayerPrefs key and written back by SaveData. Loading pads the stage list to a
 * fixed count.
 */
using UnityEngine;


public class Preference
{
	private static Preference _instance;


	private bool _isLoad;

	public string DATA = "AlientWar";
	public DataGame DataGame = new DataGame ();

	private int _maxStage = 50;

	private Preference ()
	{
		LoadData ();
	}

	public static Preference Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Preference ();
			}

			return _instance;
		}
	}
		
	void LoadData ()
	{
		if (PlayerPrefs.HasKey (DATA))
		{
			var serializer = new System.Xml.Serialization.XmlSerializer (DataGame.GetType ());
			var reader = new System.IO.StringReader (PlayerPrefs.GetString (DATA));
			var settings = new System.Xml.XmlReaderSettings ();
			// The stored XML is read with DTD processing prohibited and no resolver, so it cannot
			// pull in external content.
			settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			var xmlReader = System.Xml.XmlReader.Create (reader, settings);
			DataGame = serializer.Deserialize (xmlReader) as DataGame;
			FixData ();
			_isLoad = true;
		}
		else
		{
			// The flag is set before saving because SaveData writes nothing until it is true; on
			// first run this stores the default data.
			_isLoad = true;
			SaveData ();
		}
	}

	void FixData ()
	{
		//Dam bao luc nao cung co dung so stage
		DataGame.MaxStage = _maxStage;

		// The list only grows when it is shorter: 30 saved stages become 50, with the first 30
		// kept as loaded and the rest new with Ids 30 to 49.
		if (DataGame.ListStages.Length < _maxStage)
		{
			StageInfo[] stages = new StageInfo[_maxStage];

			//Gan ID cho tat ca cac stage
			for (int i = 0; i < stages.Length; i++)
			{
				stages [i] = new StageInfo ();
				stages [i].Id = i;
			}

			//Gan lai du lieu cua cac stage cu vao stage moi
			for (int i = 0; i < DataGame.ListStages.Length; i++)
			{
				stages [i] = DataGame.ListStages [i];
			}

			DataGame.ListStages = stages;
		}
	}

	public void SaveData ()
	{
		if (_isLoad)
		{
			var serializer = new System.Xml.Serialization.XmlSerializer (DataGame.GetType ());
			var stringWriter = new System.IO.StringWriter ();
			serializer.Serialize (stringWriter, DataGame);
			PlayerPrefs.SetString (DATA, stringWriter.ToString ());
		}
	}
}
