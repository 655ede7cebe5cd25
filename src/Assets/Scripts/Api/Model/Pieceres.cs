/*
 * Piece response with bCount and rCount as strings and an OnInfo pairing a hero id with an is_done
 * integer.
 */
using SerData;
using System;

namespace SerData
{
	public class Pieceres:GameResponseBase
	{
		public Pieceres ()
		{
		}
			
			public string bCount{get;set;}
				public string rCount{get;set;}
				public  OnInfo info {get;set;}
	}
			
				   [Serializable]
				public class OnInfo
				{
				public OnInfo ()
				{
				}
				public int general_id{get;set;}
				public int is_done{get;set;}
	
			     }
}
