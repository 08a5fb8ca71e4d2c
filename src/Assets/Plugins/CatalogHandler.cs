/*
 * Holds one Inspector-assigned DisplayCatalog reference and has no behaviour of its own.
 */
using UnityEngine;

public class CatalogHandler : MonoBehaviour
{
	public DisplayCatalog DisplaySceneCatalog;
}
