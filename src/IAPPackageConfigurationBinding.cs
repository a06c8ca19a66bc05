/*
 * Supplies one package configuration from the configuration service to sibling UI, picked by an
 * inspector index.
 */
using System.Collections;
using TordeRel;
using CsvHelper;
using UnityEngine;

public class IAPPackageConfigurationBinding : Binding<IAPPackageConfiguration>
{
	[SerializeField]
	private int index = 1;
	private Configuration configuration;

	protected override IEnumerable AwakeEx()
	{
		return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			GetService(out configuration));
	}

	protected override IAPPackageConfiguration GetData()
	{
		// The inspector index is 1-based: the default of 1 selects the first loaded package.
		return configuration.iAPPackageConfigurations[index - 1];
	}
}
