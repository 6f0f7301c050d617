/*
 * Lazily built singleton for app settings: the first access to Instance creates it and reads a
 * binary config asset from Resources. The asset is a run of length-prefixed strings read in a
 * fixed order, so whatever writes it must use exactly this order. Outside play mode, or when the
 * asset is missing, the field defaults stay.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Описание данных, хранимых в конфигурационном файле игры
/// Синглтон
/// </summary>
class GameConfData
{
	private static GameConfData m_Instance = null;
	
	/// <summary>
	/// Экземпляр класса
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static GameConfData Instance
	{
		get
		{
			if(m_Instance != null) 
				return m_Instance;
			// Later accesses return this same object, so the file is read only once.
			m_Instance = new GameConfData(); 
			m_Instance.Read(); 
			return m_Instance; 
		}
	}
	
	#region //поля данных
	public string m_AppName = string.Empty;
	public string m_BundleAndroid = string.Empty;
	public string m_BundleIOS = string.Empty;
	public string m_ItunesID = string.Empty;
	public int m_VersionCode = 1;
	public string m_BundleVersion = string.Empty;
	public string m_Public_key = string.Empty;
	public string m_AndroidAdMobBanner = string.Empty;
	public string m_AndroidAdMobInter = string.Empty;
	public string m_AndroidAdMobRewarded = string.Empty;
	public string m_AppLovinKey = string.Empty;
	public string[] m_FeedbacksArray = new string[] { };
	public string m_ExtraLabelShift = string.Empty;
	public PriceManager m_priceManager = new PriceManager();
	#endregion
	
	/// <summary>
	/// Чтение данных из конфигурационного файла
	/// </summary>
	private void Read()
	{
		TextAsset file = null;
		if (Application.isPlaying)
		{
			file = (TextAsset)Resources.Load("config", typeof(TextAsset));
			if (file != null)
			{
				using (MemoryStream memory_stream = new MemoryStream(file.bytes))
				{
					using (BinaryReader reader = new BinaryReader(memory_stream))
					{
					    m_AppName = reader.ReadString();
						m_BundleAndroid = reader.ReadString();
						m_BundleIOS = reader.ReadString();
						m_ItunesID = reader.ReadString();
						m_BundleVersion = reader.ReadString();
						// The version is stored as a string; int.Parse throws if it is not a plain
						// integer.
						m_VersionCode = int.Parse(reader.ReadString());
						m_Public_key = reader.ReadString();
						m_AndroidAdMobBanner = reader.ReadString();
						m_AndroidAdMobInter = reader.ReadString();
						m_AndroidAdMobRewarded = reader.ReadString();
						m_AppLovinKey = reader.ReadString();
						
						// Splits on braces, quotes and commas and drops empty pieces: {"a","b"}
						// yields a and b, but a space between items would survive as its own
						// entry.
						m_FeedbacksArray = reader.ReadString().Split('{', '\"', ',', '}').Where(x => !String.IsNullOrEmpty(x)).ToArray();
						m_ExtraLabelShift = reader.ReadString();
					}
				}
			}
			else
			{
				Debug.Log("------------------------->>> config==null!!!");
			}
		}
	}
}
