using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration
{
    /// <summary>
    /// Description: Base class for all the settings group classes. SettingsGroup classes are used to logically group settings, and what they do is to
    /// handle everything regarding those settings (reading from device, writing to device).
    /// 
    /// SettingsGroup classes create ConfigurationActionSet objects, which encapsulate a method encapsulated by delegates, and call the delegates in conjunction
    /// with some class logic when appropriate.
    /// ConfigurationActionSet objects are put into a list and processed accordingly, that is, the encapsulated method is called along with some class logic.
    /// </summary>
    internal abstract class ConfigurationSettingsGroupBase : IConfigurationSettingsGroup
    {
        /// <summary>
        /// Used to store the Settings group name value to be sent to all the created child ConfigurationActionSets.
        /// </summary>
        protected string SettingsGroupName { get; set; }

        /// <summary>
        /// Same as InvokeActionOnChildren(ActionType.PrepareConfigList, featureMap, actionSetList).
        /// </summary>
        /// <param name="actionSetList">The list of ConfigurationActionSets to which to add new ConfigurationActionSets.</param>
        /// <param name="featureMap">The device feature map that will be passed to the child items for useage in determining
        /// if device has some feature and should appropriate logic be applied.</param>
        public virtual void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            InvokeActionOnChildren(ActionType.PrepareConfigList, featureMap, actionSetList);
        }

        /// <summary>
        /// Same as InvokeActionOnChildren(ActionType.SetExternalCommand, featureMap, actionSetList, otherConfiguration, command).
        /// </summary>
        /// <param name="actionSetList">The list of ConfigurationActionSets to which to add new ConfigurationActionSets.</param>
        /// <param name="featureMap">The device feature map that will be passed to the child items for useage in determining
        /// if device has some feature and should appropriate logic be applied.</param>
        /// <param name="command"></param>
        /// <param name="otherConfiguration"></param>
        public virtual void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            // The command and the other configuration are handed down unchanged to every
            // descendant group.
            InvokeActionOnChildren(ActionType.SetExternalCommand, featureMap, actionSetList, otherConfiguration, command);
        }

        /// <summary>
        /// Same as InvokeActionOnChildren(ActionType.InitializeAfterLoadingFromFile, featureMap, null, deviceConfiguration).
        /// </summary>
        /// <param name="featureMap">The device feature map that will be passed to the child items for useage in determining
        /// if device has some feature and should appropriate logic is applied.</param>
        /// <param name="deviceConfiguration"></param>
        public virtual void InitializeAfterLoadingFromFile(IFeatureMap featureMap, IConfiguration deviceConfiguration)
        {
            // No action set list is used here; the loaded configuration travels as
            // deviceConfigurationBackup so every child receives it.
            InvokeActionOnChildren(ActionType.InitializeAfterLoadingFromFile, featureMap, null, deviceConfiguration);
        }

        /// <summary>
        /// Same as InvokeActionOnChildren(ActionType.InitializeDuringReading, featureMap).
        /// </summary>
        /// <param name="featureMap">The device feature map that will be passed to the child items for useage in determining
        /// if device has some feature and should appropriate logic be applied.</param>
        public virtual void InitializeDuringReading(IFeatureMap featureMap)
        {
            InvokeActionOnChildren(ActionType.InitializeDuringReading, featureMap);
        }

        /// <summary>
        /// Same as InvokeActionOnChildren(ActionType.PrepareRead, featureMap, actionSetList).
        /// </summary>
        /// <param name="actionSetList">The list of ConfigurationActionSets to which to add new ConfigurationActionSets.</param>
        /// <param name="featureMap">The device feature map that will be passed to the child items for useage in determining
        /// if device has some feature and should appropriate logic be applied.</param>
        public virtual void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            InvokeActionOnChildren(ActionType.PrepareRead, featureMap, actionSetList);
        }

        /// <summary>
        /// This method prepares the collections of ConfigurationActionSets in order to write settings. It passes the inner settings groups
        /// together with their counterparts in the other settings group down, so that the differences between the "old" and the "new"
        /// settings can be checked and the needed ConfigurationActionSets added to the list.
        /// </summary>
        /// <param name="actionSetList">List to which to add the ConfigurationActionSet objects created inside.</param>
        /// <param name="featureMap">Describes device features. Some methods under some definitions need to support different kind of
        /// devices and logic for them, featureMap is used to call the right logic.</param>
        /// <param name="otherConfigurationSettingsGroup"></param>
        public virtual void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap,
                                                IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            //Determine if this property contains a reference to a inner settings group object or to a collection of inner settings groups objects.
            //If the property is not annotated with feature requirements (in which case FeatureRequirementAttribute will be null,
            //or if featureMap.HasFeature() returns true, the value of that property will be used.
            foreach (var property in GetType().GetProperties())
            {
                // featureMap is dereferenced here only for properties that carry
                // FeatureRequirementAttribute, so a null map passes this loop only when no such
                // property exists.
                var featureRequirementAttribute =
                    property.GetCustomAttributes(typeof(FeatureRequirementAttribute), false).FirstOrDefault() as FeatureRequirementAttribute;

                // Three states: null means the property has no requirement, true means the
                // required feature is present, and false means it is absent, so the property is
                // skipped and yields no action sets.
                bool? deviceHasFeature = null;

                if (featureRequirementAttribute != null)
                {
                    deviceHasFeature = featureMap.HasFeature(featureRequirementAttribute.FeatureType);
                }

                // if (property not annotated for features requirements) || (if property is annotated with fetarue requirements and featureMap contais
                // the needed feature) then proceed with the logic.
                if (deviceHasFeature == null || deviceHasFeature.Value)
                {
                    var sourceSubGroupObject = property.GetValue(this, null);
                    // Reading this PropertyInfo from the other group requires that group to be an
                    // instance of this group's type. A null other group gives every child a null
                    // target.
                    var targetSubGrupObject = otherConfigurationSettingsGroup == null ? null : property.GetValue(otherConfigurationSettingsGroup, null);

                    var configSettingsGroup = sourceSubGroupObject as IConfigurationSettingsGroup;
                    var targetConfigSettingsGroup = targetSubGrupObject as IConfigurationSettingsGroup;

                    //When single inner settings group is found
                    if (configSettingsGroup != null)
                    {
                        // The child can receive a null target, either because the other group is
                        // null or because its property value is not a settings group.
                        configSettingsGroup.PrepareWriteChanges(actionSetList, featureMap, targetConfigSettingsGroup);
                    }

                    // Only IList values are walked here, while InvokeActionOnChildren accepts any
                    // IEnumerable. A value that is both a settings group and a list is handled
                    // once as a group and again as a list.
                    var configSettingsGroupList = sourceSubGroupObject as IList;
                    if (configSettingsGroupList != null)
                    {
                        //determine if collection needs to be sorted
                        var sortBeforeAttribute =
                            property.GetCustomAttributes(typeof(ConfigurationSortBeforeAndAfterPrepareWriteAttribute), false).FirstOrDefault()
                            as ConfigurationSortBeforeAndAfterPrepareWriteAttribute;
                        
                        if (sortBeforeAttribute != null)
                        {
                            // Sorting is done before and after the foreach, never inside it,
                            // because changing the list during enumeration would make the
                            // enumerator throw. Both hooks are empty in this class.
                            SortBeforePrepareWrite(configSettingsGroupList);
                        }
                        
                        var targetConfigSettingsGroupList = targetSubGrupObject as IList;

                        //When collection of inner settings groups found
                        foreach (var iSourceConfigSettingsGroup in configSettingsGroupList)
                        {
                            // Items that are not IIndexedConfigurationSettingsGroup are skipped,
                            // so a collection of non-indexed groups produces no write action sets.
                            var indexedConfigurationSettingsGroup = iSourceConfigSettingsGroup as IIndexedConfigurationSettingsGroup;

                            if (indexedConfigurationSettingsGroup != null)
                            {
                                // find the target collection item with the same index as the source collection item
                                IIndexedConfigurationSettingsGroup iTargetIndexedConfigurationSettingsGroup = null;

                                if (targetConfigSettingsGroupList != null)
                                {
                                    // Pairing is by ElementIndex, not by position: a source item
                                    // with index 3 is compared with the target item whose index is
                                    // 3 wherever it sits, and the first match wins. When no target
                                    // matches, the item is processed twice: first with a null
                                    // target, then with itself as the target.
                                    iTargetIndexedConfigurationSettingsGroup =
                                    (from member in targetConfigSettingsGroupList.OfType<IIndexedConfigurationSettingsGroup>()
                                    where member.ElementIndex == indexedConfigurationSettingsGroup.ElementIndex
                                    select member).FirstOrDefault();
                                }

                                // then prepare write changes based on source collection Inner indexed objekat and the target indexed collection object...
                                indexedConfigurationSettingsGroup.PrepareWriteChanges(actionSetList, featureMap, iTargetIndexedConfigurationSettingsGroup);

                                // otherwise if the target collection object does not contains source indexed collection item
                                if (iTargetIndexedConfigurationSettingsGroup == null)
                                {
                                    // then prepare write changes based on source collection Inner indexed objekat and the source indexed collection object...
                                    indexedConfigurationSettingsGroup.PrepareWriteChanges(actionSetList, featureMap, indexedConfigurationSettingsGroup);
                                }
                                
                            }
                        }

                        // Called once after every item has been processed, with the same list
                        // instance that was given to SortBeforePrepareWrite.
                        if (sortBeforeAttribute != null)
                        {
                            SortAfterPrepareWrite(configSettingsGroupList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called only for list properties marked with
        /// ConfigurationSortBeforeAndAfterPrepareWriteAttribute. Because it runs before the items
        /// are walked, the order it leaves sets the order in which their action sets are appended.
        /// </summary>
        protected virtual void SortBeforePrepareWrite(IList configurationSettingsGroupList)
        {
        }

        protected virtual void SortAfterPrepareWrite(IList configurationSettingsGroupList)
        {
        }

        /// <summary>
        /// Creates a ConfigurationActionSet that is a non-verifiable set. This kind of action set, when assigned to the list, cannot be checked
        /// for possible differences between them before assigned to the list, so this kind of action set is always added to the action
        /// sets list for write.
        /// </summary>
        /// <param name="writeAction">The object containing the method encapsulated in the WriteActionDelegate.</param>
        /// <returns>
        /// A ConfigurationActionSet that cannot be verified against another ConfigurationActionSet because it doesn't implement a VerifyToAction delegate.
        /// </returns>
        protected IConfigurationActionSet CreateWriteActionSet(WriteActionDelegate writeAction)
        {
            // Its CheckDataEquality always returns true, so AddActionSetIfHasChanges never adds
            // this set; it has to be added to the list directly.
            return new ConfigurationActionSet(writeAction, SettingsGroupName);
        }

        /// <summary>
        /// Creates a ConfigurationActionSet that is a non-verifiable set object with read capability. This kind of action set, when assigned to the list, cannot be checked
        /// for possible differences between them before assigned to the list, so this kind of action set is always added to the action
        /// sets list for write.
        /// </summary>
        /// <param name="readAction">The object containing the method encapsulated in the ReadFromDeviceDelegate.</param>
        /// <returns>
        /// A ConfigurationActionSet that cannot be verified against another ConfigurationActionSet because it doesn't implement a VerifyToAction delegate.
        /// </returns>
        protected IConfigurationActionSet CreateReadActionSet(ReadActionDelegate readAction)
        {
            return new ConfigurationActionSet(readAction, SettingsGroupName);
        }

        /// <summary>
        /// Creates a ConfigurationActionSet that is a non-verifiable set object with write commans write capability. This kind of action set, when assigned to the list, cannot be checked
        /// for possible differences between them before assigned to the list, so this kind of action set is always added to the action
        /// sets list for write.
        /// </summary>
        /// <param name="writeToExternConfigAction">The object containing the method encapsulated in the WriteToExternConfigDelegate.</param>
        /// <returns>
        /// A ConfigurationActionSet that cannot be verified against another ConfigurationActionSet because it doesn't implement a VerifyToAction delegate.
        /// </returns>
        protected IConfigurationActionSet CreateWriteToExternConfigActionSet(WriteToExternConfigDelegate writeToExternConfigAction)
        {
            return new ConfigurationActionSet(writeToExternConfigAction, SettingsGroupName);
        }

        /// <summary>
        /// Creates a ConfigurationActionSet that is a verifiable set. This kind of action set, when assigned to the list, can be checked
        /// for differences between them before assigned to the list, which means that this kind of action set might not be added to the action
        /// sets list for write. Whether it is or isn't added depends on the action set verification method assigned.
        /// </summary>
        /// <param name="writeAction">The object containing the method encapsulated in the WriteActionDelegate.</param>
        /// <param name="readAction">The object containing the method encapsulated in the ReadFromDeviceDelegate.</param>
        /// <param name="writeToExternConfigAction">The object containing the method encapsulated in the WriteToExternConfigDelegate.</param>
        /// <param name="checkDataEquality">The object containing the method encapsulated in the VerifyToActionDelegate.</param>
        /// <returns>
        /// A ConfigurationActionSet that can be verified against another ConfigurationActionSet because it implements a VerifyToAction delegate.
        /// </returns>
        protected IConfigurationActionSet CreateVerifiableActionSet<TOwner>(WriteActionDelegate writeAction = null, ReadActionDelegate readAction = null,
            WriteToExternConfigDelegate writeToExternConfigAction = null, CheckDataEqualityDelegate<TOwner> checkDataEquality = null) where TOwner : class
        {
            // Every delegate defaults to null, so callers supply only the ones they need.
            return new ConfigurationVerifiableActionSet<TOwner>(writeAction, readAction, writeToExternConfigAction, checkDataEquality, SettingsGroupName);
        }

        /// <summary>
        /// Adds an action set to the list if the verification method concludes that the action set differs from the other action set.
        /// </summary>
        /// <param name="actionSet">The action that is to be added to the list.</param>
        /// <param name="actionSetList">The list to which to add the action set.</param>
        /// <param name="otherConfigurationSettingsGroup"></param>
        protected void AddActionSetIfHasChanges(IConfigurationActionSet actionSet, List<IConfigurationActionSet> actionSetList,
            IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            // A true equality result means no write is needed, so the set is added only when it
            // reports a difference from the other group.
            if (!actionSet.CheckDataEquality(otherConfigurationSettingsGroup))
            {
                actionSetList.Add(actionSet);
            }
        }

        /// <summary>
        /// Defines different types of actions that can be taken on a class.
        /// </summary>
        internal enum ActionType
        {
            InitializeAfterLoadingFromFile,
            InitializeDuringReading,
            PrepareRead,
            PrepareConfigList,
            SetExternalCommand
        }

        /// <summary>
        /// This method invokes selected method on all the inner objects of this type. Contained objects will do the same
        /// for their own child objects, and so on.
        /// </summary>
        /// <param name="actionType">Specifies which method to execute.</param>
        /// <param name="featureMap">The device feature map that will be passed to the child items for useage in determining
        /// if device has some feature and should appropriate logic is applied.</param>
        /// <param name="actionSetList">The list of ConfigurationActionSets to which to add new ConfigurationActionSets.</param>
        /// <param name="deviceConfigurationBackup"></param>
        /// <param name="command"></param>
        /// <remarks>
        /// The logic behind implementation is: use reflection to get the properties of this class, determine if each property is actually
        /// a reference to an inner class, and if it is, perform the selected action. All that if featureMap allows this method to go
        /// deeper on definition level.
        /// </remarks>
        private void InvokeActionOnChildren(ActionType actionType, IFeatureMap featureMap, List<IConfigurationActionSet> actionSetList = null,
            IConfiguration deviceConfigurationBackup = null, string command = null)
        {
            // Only PrepareRead rejects a null list up front. The other actions hand their list
            // down to the children unchanged, whatever it holds.
            if (actionType == ActionType.PrepareRead && actionSetList == null)
            {
                throw new ArgumentNullException("actionSetList");
            }

            // This walks the public properties of the runtime type, so properties declared by
            // derived groups are visited too. The protected SettingsGroupName is not among them.
            foreach (var iSubGroupProperty in GetType().GetProperties())
            {
                // Every public property is read, including ones that hold no settings group. For
                // those both casts fail and nothing is invoked; a string passes the IEnumerable
                // check, but its characters are not groups.
                var settingsGroupObject = iSubGroupProperty.GetValue(this, null);

                //This can be a single reference to an inner settings group object or a collection of settings group objects.
                //When it's value is determined it can be casted to IConfigurationSettingsGroup single reference or a collection of references.
                var settingsGroup = settingsGroupObject as IConfigurationSettingsGroup;

                // Feature requirements are checked only for InitializeAfterLoadingFromFile and
                // PrepareRead. PrepareConfigList, SetExternalCommand and InitializeDuringReading
                // visit children regardless of FeatureRequirementAttribute.
                switch (actionType)
                {
                    case ActionType.PrepareConfigList:
                    {
                        //for single settings group
                        if (settingsGroup != null)
                        {
                            InvokeAction(ActionType.PrepareConfigList, settingsGroup, featureMap, actionSetList, null);
                        }

                        //for collection of settings groups
                        var settingsGroupList = settingsGroupObject as IEnumerable;

                        if (settingsGroupList != null)
                        {
                            foreach (var iSettingsGroupObject in settingsGroupList)
                            {
                                var iSettingsGroup = iSettingsGroupObject as IConfigurationSettingsGroup;

                                if (iSettingsGroup != null)
                                {
                                    InvokeAction(ActionType.PrepareConfigList, iSettingsGroup, featureMap, actionSetList, null);
                                }
                            }
                        }
                        break;
                    }
                    // Only a property holding a single group is visited here; items of collection
                    // properties are not reached by this action.
                    case ActionType.InitializeDuringReading:
                        //for single settings group
                        if (settingsGroup != null)
                        {
                            InvokeAction(ActionType.InitializeDuringReading, settingsGroup, featureMap, null, null);
                        }
                        break;
                    case ActionType.InitializeAfterLoadingFromFile:
                    case ActionType.PrepareRead:
                        //Determine if this property contains a reference to a inner settings group object or to a collection of inner settings
                        //groups objects. If the property is not annotated with feature requirements (in which case featureRequirementAttribute
                        //will be null, or if featureMap.HasFeature() returns true, the value of that property will be used.
                        var featureRequirementAttribute =
                            iSubGroupProperty.GetCustomAttributes(typeof(FeatureRequirementAttribute), false).FirstOrDefault()
                                as FeatureRequirementAttribute;

                        bool? deviceHasFeature = null;

                        if (featureRequirementAttribute != null)
                        {
                            deviceHasFeature = featureMap.HasFeature(featureRequirementAttribute.FeatureType);
                        }

                        // When the feature is missing, PrepareRead still runs
                        // InitializeDuringReading on a single group, even though no read action
                        // sets are queued for it. Collection items get nothing, and neither does
                        // InitializeAfterLoadingFromFile.
                        if (deviceHasFeature != null && !deviceHasFeature.Value)
                        {
                            // if the device doesn't have the feature then don't proceed with the logic, on PrepareRead only initialize the group during reading.
                            if (actionType == ActionType.PrepareRead && settingsGroup != null)
                            {
                                settingsGroup.InitializeDuringReading(featureMap);
                            }
                        }
                        else
                        {
                            //for single settings group
                            if (settingsGroup != null)
                            {
                                // On PrepareRead deviceConfigurationBackup is null; InvokeAction
                                // passes it on only for InitializeAfterLoadingFromFile and
                                // SetExternalCommand.
                                InvokeAction(actionType, settingsGroup, featureMap, actionSetList, deviceConfigurationBackup);
                            }

                            //for collection of settings groups
                            var settingsGroupList = settingsGroupObject as IEnumerable;

                            if (settingsGroupList != null)
                            {
                                foreach (var iSettingsGroupObject in settingsGroupList)
                                {
                                    var iSettingsGroup = iSettingsGroupObject as IConfigurationSettingsGroup;

                                    if (iSettingsGroup != null)
                                    {
                                        InvokeAction(actionType, iSettingsGroup, featureMap, actionSetList, deviceConfigurationBackup);
                                    }
                                }
                            }
                        }
                        break;
                    case ActionType.SetExternalCommand:
                    {
                        //for single settings group
                        if (settingsGroup != null)
                        {
                            InvokeAction(ActionType.SetExternalCommand, settingsGroup, featureMap, actionSetList, deviceConfigurationBackup, command);
                        }

                        //for collection of settings groups
                        var settingsGroupList = settingsGroupObject as IEnumerable;

                        if (settingsGroupList != null)
                        {
                            foreach (var iSettingsGroupObject in settingsGroupList)
                            {
                                var iSettingsGroup = iSettingsGroupObject as IConfigurationSettingsGroup;

                                if (iSettingsGroup != null)
                                {
                                    InvokeAction(ActionType.SetExternalCommand, iSettingsGroup, featureMap, actionSetList, deviceConfigurationBackup, command);
                                }
                            }
                        }
                        break;
                    }
                    default:
                        // Reached only if an ActionType value exists without a case here.
                        throw new ArgumentOutOfRangeException("actionType", actionType, null);
                }
            }
        }

        /// <summary>
        /// This method do the dirty job on inner objects.
        /// </summary>
        /// <param name="actionType">Specifies which method to execute.</param>
        /// <param name="configurationSettingsGroup">The object on which to perform the action.</param>
        /// <param name="featureMap">The device feature map that will be passed to the child items for useage in determining
        /// if device has some feature and should appropriate logic is applied.</param>
        /// <param name="actionSetList">The list of ConfigurationActionSets to which to add new ConfigurationActionSets.</param>
        /// <param name="deviceBackupConfiguration"></param>
        /// <param name="command"></param>
        private void InvokeAction(ActionType actionType, IConfigurationSettingsGroup configurationSettingsGroup,
            IFeatureMap featureMap, List<IConfigurationActionSet> actionSetList, IConfiguration deviceBackupConfiguration,
            string command = null)
        {
            // Dispatch goes back through the interface, so each child runs its own override. In
            // this base class that override recurses into the child's own properties, so the
            // action spreads down the whole tree.
            switch (actionType)
            {
                case ActionType.PrepareConfigList:
                    configurationSettingsGroup.PrepareConfigList(actionSetList, featureMap);
                    break;
                case ActionType.InitializeAfterLoadingFromFile:
                    configurationSettingsGroup.InitializeAfterLoadingFromFile(featureMap, deviceBackupConfiguration);
                    break;
                case ActionType.InitializeDuringReading:
                    configurationSettingsGroup.InitializeDuringReading(featureMap);
                    break;
                case ActionType.PrepareRead:
                    configurationSettingsGroup.PrepareRead(actionSetList, featureMap);
                    break;
                case ActionType.SetExternalCommand:
                    configurationSettingsGroup.SetExternalCommand(actionSetList, featureMap, command, deviceBackupConfiguration);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("actionType", actionType, null);
            }
        }
    }
}
