using System.Collections.Generic;

/**
  * Class for managing Campaign data
  */
public class ChapterManager {
	/**
	  * Represents the model of the campaign level
	  */
	private class Chapter {
		private string name;
		private int clearWave;
		private int bonusCollected;
	}

	private List<Chapter> chapters = new List<Chapter>();

	private ChapterManager() {
		load();
	}
	
	private static ChapterManager Instance = null;
	
	/// <summary>
	/// Lazily created singleton; load runs once on first access.
	/// </summary>
	public static ChapterManager instance()
	{
		if (Instance == null)
			Instance = new ChapterManager();
		
		return Instance;
	}
	
	public void load() {
		
	}
}
