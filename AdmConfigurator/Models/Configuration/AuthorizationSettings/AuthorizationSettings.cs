/*
 * Holds the authorized phone numbers as one configuration settings group, with list size taken
 * from the feature map's AuthorizedPhonesCount. Before a read, the list is rebuilt as one fresh
 * entry per index, and the read action set is queued only when that count is positive. The reply
 * fills the entries only when its length matches the list. The same action set, built from the
 * read method and an equality check, is passed on when changes are prepared for writing.
 */
using System;
using System.Collections.Generic;
using AdmConfigurator.Models.Device.Commands.Authorization;
using AdmConfigurator.Models.Device.Features;
using System.Linq;
using System.Threading.Tasks;
using NLog;

namespace AdmConfigurator.Models.Configuration.AuthorizationSettings
{
  internal class AuthorizationSettings:ConfigurationSettingsGroupBase,IAuthorizationSettings
  {
    
    private readonly IConfigurationActionSet _readAuthorizedPhonesActionSet;

    [FeatureRequirement(FeatureType.AuthorizationPhoneNumberSettings)]
    public List<IAuthorizationPhoneNumberSettings> AuthorizedPhoneNumbers { get; set; }

    [FeatureRequirement(FeatureType.AuthorizationPhoneNumberSettings)]
    public bool IsAuthorizedPhoneNumbersEmpty
    {
      // A null list and an empty list both count as empty.
      get { return AuthorizedPhoneNumbers==null || AuthorizedPhoneNumbers.Count==0; }
      set
      {
        // Assigning false does nothing; only true clears the list.
        if (value)
        {
          AuthorizedPhoneNumbers?.Clear();
        }
      }
    }

    #region ctor

    public AuthorizationSettings()
    {
      AuthorizedPhoneNumbers = new List<IAuthorizationPhoneNumberSettings>();
      // Only the read step and the comparer are supplied; the other two slots are left null.
      _readAuthorizedPhonesActionSet = CreateVerifiableActionSet<IAuthorizationSettings>(
            null,
            ReadAuthorizedPhones,
            null,
            ChecAuthorizedPhonesEquality);
    }

    private bool ChecAuthorizedPhonesEquality(IAuthorizationSettings otherAuthSettings)
    {
      // SequenceEqual compares element by element in order, so equal contents in a different order
      // count as a change.
      return AuthorizedPhoneNumbers.SequenceEqual(otherAuthSettings.AuthorizedPhoneNumbers);
    }
    #endregion

    public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
    {
      // The list is rebuilt before the base preparation runs, so any previously read numbers are
      // replaced by fresh entries.
      InitializeAuthorizedPhoneNumbers(featureMap);
      base.PrepareRead(actionSetList, featureMap);

      // With a count of 0, no read is queued and the list stays empty.
      if (featureMap.AuthorizedPhonesCount > 0)
      {
        actionSetList.Add(_readAuthorizedPhonesActionSet);
      }
    }

    public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
    {
      AddActionSetIfHasChanges(_readAuthorizedPhonesActionSet, actionSetList, otherConfigurationSettingsGroup);

      base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
    }

    public override void InitializeAfterLoadingFromFile(IFeatureMap featureMap,IConfiguration deviceConfiguration)
    {
      // When the file already supplied numbers, both the entry rebuild and the base initialization
      // are skipped.
      if (AuthorizedPhoneNumbers.Count==0)
      {
        InitializeAuthorizedPhoneNumbers(featureMap);
        base.InitializeAfterLoadingFromFile(featureMap,deviceConfiguration);
      }
    }

    private void InitializeAuthorizedPhoneNumbers(IFeatureMap featureMap)
    {
      // Clearing first keeps repeated calls from appending; a count of 3 always leaves exactly
      // three entries, indexed 0, 1 and 2.
      AuthorizedPhoneNumbers.Clear();
      int telNumCnt = featureMap.AuthorizedPhonesCount;
      for (int i = 0; i < telNumCnt; i++)
      {
          AuthorizedPhoneNumbers.Add(new AuthorizationPhoneNumberSettings(i));
      }
    }

    private async Task ReadAuthorizedPhones(Device.Commands.Core.ICommandProcessor commandProcessor)
    {
      AuthorizedPhonesReadCommand command = new AuthorizedPhonesReadCommand();
      List<string> replay = await commandProcessor.SendAndReceiveAnswerAsync<List<string>>(command);
      // A null reply, or one whose length differs from the list, leaves every entry unchanged; for
      // example, a two-string reply for three slots is ignored.
      if (replay!=null && replay.Count==AuthorizedPhoneNumbers.Count)
      {
        for (int i = 0; i < AuthorizedPhoneNumbers.Count; i++)
        {
          AuthorizedPhoneNumbers[i].PhoneNumber=replay[i];
        }
      }
    }
  }
}
