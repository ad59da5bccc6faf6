using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class gameSaveLoader {

	/// <summary>
	/// Saves for each game version sit in their own folder, so a version bump starts with an empty
	/// list here.
	/// </summary>
	public static string dataPath = Application.persistentDataPath+"/Saves/"+version.GetVersion();
	private static string oldDataPath = Application.persistentDataPath+"/2016_2/";

	/// <summary>
	/// An oldVersion of one character or fewer is treated as absent and the current folder is
	/// checked.
	/// </summary>
	public static bool Exists(string saveName, string oldVersion=""){
		if(oldVersion.Length > 1){
			return File.Exists(Path.Combine(oldDataPath+oldVersion, saveName));
		}
		return File.Exists(Path.Combine(dataPath, saveName));
	}
	
	// Load'em all into an array! We use this when we show our save file options.
	public static gameSave[] AllSaves(bool firstLoad=false, string oldVersion=""){
		string checkDataPath = dataPath;
		if(oldVersion.Length > 1){
			checkDataPath = oldDataPath+oldVersion;
		}
		
		// File.Exists is false for a directory, so this runs every call; CreateDirectory does
		// nothing when the folder already exists.
		if(!File.Exists(checkDataPath)){
			Directory.CreateDirectory(checkDataPath);
		}
		
		DirectoryInfo dir = new DirectoryInfo(checkDataPath);
		FileInfo[] finfo = dir.GetFiles();
		FileInfo[] newFinfo = new FileInfo[finfo.Length];
		
		// Get the list of all save files, trim it if it's the beginning, and sort it by creation time, oldest first. Only save files must remain!
		int foundFiles = 0;
		for(int i=0; i<finfo.Length; i++){
			if(finfo[i].Extension == ".flam"){
				gameSave g = Load(finfo[i].Name, checkDataPath);
				if(g != null){
					// On first load, saves flagged toIntro are deleted from disk unless they are
					// the one just made.
					if(firstLoad && g.toIntro && g.saveName != saveScreen.lastMade){
						File.Delete(finfo[i].FullName);
					} else {
						if(g.saveName == saveScreen.lastMade){
							// Swaps the last-made save into slot 0 and moves whatever held slot 0
							// into the next free slot.
							newFinfo[foundFiles] = newFinfo[0];
							newFinfo[0] = finfo[i];
							foundFiles++;
						} else {
							newFinfo[foundFiles] = finfo[i];
							foundFiles++;
						}
					}
				}
			}
		}
		finfo = new FileInfo[foundFiles];
		for(int i=0; i<foundFiles; i++){
			finfo[i] = newFinfo[i];
		}
		
		bool keepSorting=true;
		// Bubble sort by creation time, oldest first; it repeats passes until a full pass makes no
		// swap.
		while(keepSorting){
			keepSorting = false;
			for(int i=0; i<finfo.Length-1; i++){
				// foundFiles is reused here as the comparison result; the count is no longer
				// needed after the copy above.
				foundFiles = System.DateTime.Compare(finfo[i].CreationTime, finfo[i+1].CreationTime);
				if(foundFiles > 0){
					keepSorting = true;
					FileInfo temp = finfo[i];
					finfo[i] = finfo[i+1];
					finfo[i+1] = temp;
				}
			}
		}
		
		// Load in the save files as game save files and build the array. We then return this and are done with it.
		gameSave[] returnList = new gameSave[finfo.Length];
		for(int i=0; i<finfo.Length; i++){
			returnList[i] = Load(finfo[i].Name, checkDataPath);
		}
		
		return returnList;
	}
	
	// This is how we save a game to a file
	public static void Save(gameSave s, string saveName){
		s.dateSaved = System.DateTime.Now;
		
		saveName += ".flam";
		XmlSerializer xmlSr = new XmlSerializer(typeof(gameSave));
		StreamWriter streamWri = new StreamWriter(Path.Combine(dataPath, saveName));
		xmlSr.Serialize(streamWri, s);
		streamWri.Close();
	}
	
	// Use with caution!
	public static void Delete(gameSave s, string oldVersion=""){
		string filePath = dataPath;
		if(oldVersion.Length > 1){
			filePath = oldDataPath+oldVersion;
		}
		
		string delName = s.saveName + ".flam";
		if(Exists(delName, oldVersion)){ // It shouldn't not exist
			File.Delete(Path.Combine(filePath, delName));
		} // The else should never ever, ever happen
	}
	
	// Copies the save, and saves a copy without overwriting it
	public static void Copy(gameSave s){
		CopyTool(s, 1);
	}
	/// <summary>
	/// Tries name-1, name-2, and so on until a free name is found; one recursion level per taken
	/// name.
	/// </summary>
	private static void CopyTool(gameSave s, int i){
		string checkName = s.saveName + "-"+i;
		
		// Start by saving out to a -1, then the next iteration will make it -2, and so on
		if(Exists(checkName)){
			CopyTool(s, i+1);
		} else {
			// The passed save object is renamed in place, so the caller's object now refers to the
			// copy.
			s.saveName = checkName;
			Save(s, checkName);
		}
	}
	
	/// <summary>
	/// DTDs are rejected and no external resolver is used, so save XML cannot pull in outside
	/// entities.
	/// </summary>
	private static XmlReaderSettings SafeReaderSettings(){
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Prohibit;
		settings.XmlResolver = null;
		return settings;
	}
	
	// This is how to load a game from a file.
	public static gameSave Load(string saveName, string overrideDataPath=""){
		string realDataPath = overrideDataPath;
		if(realDataPath.Length < 2){
			realDataPath = dataPath;
		}

		XmlSerializer xmlSr = new XmlSerializer(typeof(gameSave));
		// The reader is opened outside the try, so a missing file throws instead of returning
		// null.
		StreamReader streamRead = new StreamReader(Path.Combine(realDataPath, saveName));
		gameSave file = new gameSave();
		try {
			file = (gameSave)xmlSr.Deserialize(XmlReader.Create(streamRead, SafeReaderSettings()));
		} catch {
			streamRead.Close();
			return null;
		}
		streamRead.Close();
		// Links the caravan back to its save and normalises its items before the save is used.
		file.saveCaravan.SetParent(file);
		file.saveCaravan.CleanUpItems();
		file.saveCaravan.PerformFixes();
		return file;
	}
	
	public static gameSave LoadFromResources(string pathInResources){
		XmlSerializer xmlSr = new XmlSerializer(typeof(gameSave));
		
		TextAsset t = Resources.Load<TextAsset>(pathInResources);
		StringReader tr = new StringReader(t.text);
		
		gameSave file = new gameSave();
		try {
			// Reads directly from the string with default settings, not through the restricted
			// reader settings.
			file = (gameSave)xmlSr.Deserialize(tr);
		} catch {
			return null;
		}
		
		file.saveCaravan.SetParent(file);
		file.saveCaravan.CleanUpItems();
		file.saveCaravan.PerformFixes();
		return file;
	}
	
	// use w/caution pls
	public static gameSave LoadSpecificPath(string path){
		XmlSerializer xmlSr = new XmlSerializer(typeof(gameSave));
		StreamReader streamRead = new StreamReader(path);
		
		gameSave file = new gameSave();
		file = (gameSave)xmlSr.Deserialize(XmlReader.Create(streamRead, SafeReaderSettings()));
		streamRead.Close();
		
		return file;
	}
}
