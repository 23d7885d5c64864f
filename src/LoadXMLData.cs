using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads the game's XML data files from Resources into their data classes, by kind; the last file
/// loaded of each kind is kept.
/// </summary>
public class LoadXMLData {

	private static LoadXMLData instance;
	private MainXmlData mainXmlData;
	private BossXmlData bossXmlData;
	private ArmyXmlData armyXmlData;
	private PetXmlData petXmlData;
	private SkillXmlData skillXmlData;

	public static LoadXMLData getInstance(){
		if(instance == null){
			instance = new LoadXMLData();
		}
		return instance;
	}

	/// <summary>
	/// kind is "main", "boss", "army", "pet" or "skill"; path is the file's path under Resources.
	/// </summary>
	public void LoadXML(string kind, string path){
		TextAsset asset = (TextAsset)Resources.Load(Path.ChangeExtension(path, null), typeof(TextAsset));
		if(kind.Equals("main")){
			mainXmlData = Read<MainXmlData>(asset);
		}else if(kind.Equals("boss")){
			bossXmlData = Read<BossXmlData>(asset);
		}else if(kind.Equals("army")){
			armyXmlData = Read<ArmyXmlData>(asset);
		}else if(kind.Equals("pet")){
			petXmlData = Read<PetXmlData>(asset);
		}else if(kind.Equals("skill")){
			skillXmlData = Read<SkillXmlData>(asset);
		}
	}

	private T Read<T>(TextAsset asset){
		return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(asset.text));
	}

	public MainXmlData GetMainXmlData(){
		return mainXmlData;
	}

	public BossXmlData GetBossXmlData(){
		return bossXmlData;
	}

	public ArmyXmlData GetArmyXmlData(){
		return armyXmlData;
	}

	public PetXmlData GetPetXmlData(){
		return petXmlData;
	}

	public SkillXmlData GetSkillXmlData(){
		return skillXmlData;
	}
}
