/*
 * Game version sent to the server and compared with the stored copy to detect updates.
 */
using UnityEngine;

public static class BSA_BundleVersion
{
	 public static readonly string Version = "1.2.1"; 
}
