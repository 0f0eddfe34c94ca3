using System.Collections.Generic;
using UnityEngine;

public class ChainedSequenceExtractor{
	class SequenceProbability
	{
		public int item;
		public List<int> shuffleBag = new List<int>();
		int cIndex =0;
		public int GetNext()
		{    
			// Every bag entry comes out once per pass before reshuffling; sample 1,2,1,3 gives 1
			// the bag {2,3}.
			int retVal = shuffleBag[cIndex];
			cIndex++;
			if (cIndex == shuffleBag.Count)
			{
				cIndex = 0;
				Shuffle();
			}
			return retVal;
		}

		public void Shuffle()  
		{
			List<int> values = new List<int>();
			while (shuffleBag.Count > 0)
			{
				int index = Random.Range(0,shuffleBag.Count);
				values.Add(shuffleBag[index]);
				shuffleBag.RemoveAt(index);
			}
			shuffleBag = values;
		}
	}
	public ChainedSequenceExtractor()
	{

	}

	/// <summary>
	/// Each output value is followed by a value that followed it somewhere in the sample, or by
	/// sample[0] if none did; output starts at sample[0].
	/// </summary>
	public List<int> CreatePattern(int[] sample,int length){
		// Extract the unique values (the alphabet).   
		// using hashset but easy to replace. 
		HashSet<int> alphabet = new HashSet<int>();
		for(int i=0; i<sample.Length; i++) {
			int item = sample[i];
			if (!alphabet.Contains((item))){
				alphabet.Add(item);         
			}
		}

		Dictionary<int, SequenceProbability> probabilities = new Dictionary<int, SequenceProbability>();
		
		//populating probabilities
		foreach( int item in alphabet){
			SequenceProbability sp = new  SequenceProbability();
			sp.item = item;
			for(int i=0 ; i < sample.Length ; i++)
			{
				int si = sample[i];
				if (si == item)
				{
					if (i + 1 < sample.Length)
					{            
						sp.shuffleBag.Add(sample[i + 1]);
					}
				}
			}
			// A value seen only at the end of the sample goes back to its start.
			if (sp.shuffleBag.Count == 0)
				sp.shuffleBag.Add(sample[0]);
			sp.Shuffle(); // create an initial sequence from the pattern 
			probabilities.Add(sp.item, sp);
		}
		
		int cItem = sample[0];
		List<int> generatedPattern= new List<int>();
		for (int i = 0; i < length; i++)
		{
			generatedPattern.Add(cItem);
			cItem = probabilities[cItem].GetNext();
		}	
		return generatedPattern;
	}
}
