/*
 * Saves the profile whenever the energy manager service reports a change, once both the energy
 * manager and the profile have been obtained during awake.
 */
using System.Collections;

public class AutoEnergyProfileWriter : TordeRel.InitializationBehaviour {
    EnergyManager energyManager;
    Profile profile;

    protected override IEnumerable AwakeEx() {
		return TordeRel.InitializationBehaviour.WaitAll (base.AwakeEx (),
			GetService( ref energyManager ),
			GetService( ref profile )
		);
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();

        if(HasChanged(energyManager)) {
            profile.Write();
        }
    }
}
