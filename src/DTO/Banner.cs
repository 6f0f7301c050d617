/*
 * Holds a banner's texture together with its url string.
 */
using UnityEngine;

namespace DTO
{
	public class Banner
	{
		public Texture texture;
		public string url;
	}
}
