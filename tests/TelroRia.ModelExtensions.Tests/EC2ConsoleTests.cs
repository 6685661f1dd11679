/*
 * Runs the EC2 console's wrapper classes against a moto emulator shared through the "moto"
 * collection fixture. The constructor looks up the us-east-1 endpoint once from the test account's
 * region list, and every call goes to it. Names made by NewName keep tests from clashing in the
 * emulator they share. Several wrappers keep lists in a cache, so tests call ClearCache after a
 * change before reading the list back. The last test points AWS_ENDPOINT_URL at a port nobody
 * answers on, then restores the fixture's URL so later tests reach the emulator again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TelroRia.ModelExtensions.Tests
{
    /// <summary>
    /// The EC2 console's jobs through the wrappers, as its dialogs call them: an account, a region
    /// picked from the account's region list, and that region's endpoint for every call.
    /// </summary>
    [Collection("moto")]
    public class EC2ConsoleTests
    {
        /// <summary>
        /// Kept so the emulator's URL can be restored after the endpoint is redirected.
        /// </summary>
        readonly MotoServer moto;
        readonly AmazonAccount acct = new AmazonAccount("tests", "AKIDTESTS", "secret");
        readonly string ep;

        public EC2ConsoleTests(MotoServer moto)
        {
            this.moto = moto;
            // Single throws if the region list has no us-east-1 entry or has it more than once.
            ep = Region.GetRegions(acct).Single(r => r.RegionName == "us-east-1").EndPoint;
        }

        /// <summary>
        /// Adds the first eight hex digits of a new GUID, e.g. "web" plus eight characters.
        /// </summary>
        static string NewName(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Launches one instance from the first listed image and first instance type, with no key
        /// pair; Single fails unless exactly one instance comes back.
        /// </summary>
        MachineInstance Launch(string group = null)
        {
            var groups = new List<string>();
            if (group != null)
                groups.Add(group);
            string image = MachineImage.GetAllImages(acct, ep).First().ImageId;
            return MachineInstance.RunInstance(acct, ep, image, null, groups, InstanceType.AllInstanceTypes.First().Name, 1, 1).Single();
        }

        [Fact]
        public void AccountsAreStoredValidatedAndRemoved()
        {
            string name = NewName("acct");
            AmazonAccount added = AmazonAccount.AddNewAccount(name, "AKIDNEW", "s3cret");
            // The finally removes the stored account even if an assertion fails, so no account is
            // left behind in the store.
            try
            {
                AmazonAccount stored = AmazonAccount.GetAllAccounts().Single(a => a.AccountName == name);
                Assert.Equal("AKIDNEW", stored.AccessKey);
                Assert.Equal("s3cret", stored.SecretKey);
                // The stored keys are the ones given to AddNewAccount.
                Assert.True(stored.ValidateAccount());
            }
            finally
            {
                AmazonAccount.RemoveAccount(added);
            }
            Assert.DoesNotContain(AmazonAccount.GetAllAccounts(), a => a.AccountName == name);
        }

        [Fact]
        public void LaunchedInstanceIsListedStoppedStartedAndTerminated()
        {
            string group = NewName("web");
            SecurityGroup.AddNewSecurityGroup(acct, ep, group, "web servers");
            string key = NewName("key");
            KeyPair.CreateKeyPair(acct, key, ep);
            string image = MachineImage.GetAllImages(acct, ep).First().ImageId;

            // A fixed "m1.small" type, so the listed instance can be checked for it.
            MachineInstance launched = MachineInstance.RunInstance(acct, ep, image, key, new List<string> { group }, "m1.small", 1, 1).Single();

            // Re-read from the instance list so that the image, key, type and group are checked as
            // stored, not as returned by the launch.
            MachineInstance listed = MachineInstance.GetInstances(acct, ep).Single(i => i.InstanceId == launched.InstanceId);
            Assert.Equal(image, listed.ImageId);
            Assert.Equal(key, listed.KeyName);
            Assert.Equal("m1.small", listed.InstanceType);
            Assert.Contains(group, listed.GroupNames);
            Assert.Equal(image, MachineImage.GetImage(acct, ep, image).ImageId);
            Assert.True(MachineInstance.IsInstanceRunning(acct, ep, launched.InstanceId));

            // Stop and Start return the transition state, while a fresh read already shows the
            // final state.
            Assert.Equal("stopping", listed.Stop(ep));
            Assert.Equal("stopped", MachineInstance.GetSingleInstance(acct, ep, listed.InstanceId).State);
            Assert.False(MachineInstance.IsInstanceRunning(acct, ep, launched.InstanceId));
            Assert.Equal("pending", listed.Start(ep));
            listed.Reboot(ep);
            Assert.Equal("shutting-down", listed.TerminateRunningInstance(ep));
            Assert.Equal("terminated", MachineInstance.GetSingleInstance(acct, ep, listed.InstanceId).State);
        }

        [Fact]
        public void VolumeIsCreatedAttachedDetachedAndDeleted()
        {
            MachineInstance instance = Launch();
            string zone = AvailabilityZone.GetAvailabilityZones(acct, ep).First().ZoneName;
            // Clearing first so that before counts the current volumes and not an older cached
            // list.
            Volume.ClearCache();
            int before = Volume.GetVolumes(acct, ep).Count;

            // The size goes in as the string "10" and reads back as the number 10.
            string volumeId = Volume.CreateVolume(acct, ep, "10", zone);
            // The list stays cached until the cache is cleared, as the dialogs do after a change.
            Assert.Equal(before, Volume.GetVolumes(acct, ep).Count);
            Volume.ClearCache();
            Volume created = Volume.GetVolumes(acct, ep).Single(v => v.VolumeId == volumeId);
            Assert.Equal(10, created.Size);
            Assert.Equal(zone, created.AvailabilityZone);
            Assert.Equal("available", created.Status);

            // Attaching returns the device name it was given.
            Assert.Equal("/dev/sdf", Volume.AttachVolumeToInstance(acct, ep, volumeId, instance.InstanceId, "/dev/sdf"));
            Volume.ClearCache();
            // The cache is cleared first so RefreshVolumeList sees the new attachment.
            instance.RefreshVolumeList(ep);
            Volume attached = instance.Volumes.Single(v => v.VolumeId == volumeId);
            Assert.Equal("/dev/sdf", attached.Device);
            Assert.NotNull(attached.AttachTime);

            Volume.DetachVolume(acct, ep, volumeId, instance.InstanceId, "/dev/sdf");
            // Read without clearing the cache, yet it already shows the detach.
            Volume detached = Volume.GetSingleVolume(acct, ep, volumeId);
            // A detached volume reports an empty instance id, not null.
            Assert.Equal(string.Empty, detached.InstanceId);
            Assert.Equal("available", detached.Status);

            Volume.DeleteVolume(acct, ep, volumeId);
            Volume.ClearCache();
            Assert.DoesNotContain(Volume.GetVolumes(acct, ep), v => v.VolumeId == volumeId);
        }

        [Fact]
        public void SecurityGroupRulesAreAddedAndRevoked()
        {
            string group = NewName("db");
            SecurityGroup.AddNewSecurityGroup(acct, ep, group, "database");
            // One tcp rule for ports 3306 to 3307 from a single range.
            SecurityGroup.AddIPAddressPermission(acct, ep, group, "tcp", 3306, 3307, "10.1.0.0/16");
            SecurityGroup.ClearCache();
            SecurityGroup sg = SecurityGroup.GetSecurityGroups(acct, ep).Single(g => g.GroupName == group);
            Assert.Equal("database", sg.GroupDescription);
            IpPermission rule = sg.IpPermissions.Single();
            Assert.Equal("tcp", rule.IpProtocol);
            // Ports come back as decimals.
            Assert.Equal(3306m, rule.FromPort);
            Assert.Equal(3307m, rule.ToPort);
            Assert.Equal(new[] { "10.1.0.0/16" }, rule.IpRange);

            // Revoking the rule's only range leaves the group with no rules at all.
            sg.RevokePermission(ep, rule, "10.1.0.0/16");
            SecurityGroup.ClearCache();
            Assert.Empty(SecurityGroup.GetSecurityGroups(acct, ep).Single(g => g.GroupName == group).IpPermissions);

            sg.DeleteSecurityGroup(ep);
            SecurityGroup.ClearCache();
            Assert.DoesNotContain(SecurityGroup.GetSecurityGroups(acct, ep), g => g.GroupName == group);
        }

        [Fact]
        public void HubSecurityGroupIsCreatedOnceWithItsThreePorts()
        {
            SecurityGroup.ClearCache();
            // Returns the hub group's fixed name.
            Assert.Equal(SecurityGroup.HubSecName, SecurityGroup.CreateHubSecurityGroup(acct, ep));
            SecurityGroup.ClearCache();
            Assert.True(SecurityGroup.HubSecurityGroupExists(acct, ep));
            // A second call finds the group and adds nothing.
            SecurityGroup.CreateHubSecurityGroup(acct, ep);
            SecurityGroup hub = SecurityGroup.GetSecurityGroups(acct, ep).Single(g => g.GroupName == SecurityGroup.HubSecName);
            // The hub group opens 3306, 3389 and 3566; sorting makes the check independent of rule
            // order.
            Assert.Equal(new[] { 3306m, 3389m, 3566m }, hub.IpPermissions.Select(p => p.FromPort).OrderBy(p => p));
            // Every hub rule is open to any address.
            Assert.All(hub.IpPermissions, p => Assert.Equal(new[] { "0.0.0.0/0" }, p.IpRange));
        }

        [Fact]
        public void KeyPairIsCreatedListedAndDeleted()
        {
            string name = NewName("key");
            KeyPair created = KeyPair.CreateKeyPair(acct, name, ep);
            // The private key material is returned on creation; the listing compared next only
            // carries the fingerprint.
            Assert.Contains("PRIVATE KEY", created.KeyMaterial);
            KeyPair.ClearCache();
            Assert.Equal(created.KeyFingerPrint, KeyPair.GetKeyPairs(acct, ep).Single(k => k.KeyName == name).KeyFingerPrint);

            KeyPair.DeleteKeyPair(acct, ep, name);
            KeyPair.ClearCache();
            Assert.DoesNotContain(KeyPair.GetKeyPairs(acct, ep), k => k.KeyName == name);
        }

        [Fact]
        public void ElasticIpIsAllocatedAssociatedAndReleased()
        {
            MachineInstance instance = Launch();
            string ip = Address.CreateNewAddress(acct, ep);

            // The method's name is spelled this way in the wrapper.
            Address.AssociateAdddress(acct, ep, instance.InstanceId, ip);
            Assert.Equal(instance.InstanceId, Address.GetAddresses(acct, ep).Single(a => a.PublicIp == ip).InstanceId);
            Assert.Equal(ip, MachineInstance.GetSingleInstance(acct, ep, instance.InstanceId).PublicIpAddress);

            Address.DisassociateAddress(acct, ep, ip);
            Address address = Address.GetAddresses(acct, ep).Single(a => a.PublicIp == ip);
            // Either null or empty counts as not associated.
            Assert.True(string.IsNullOrEmpty(address.InstanceId));
            Address.ReleaseAddress(acct, ep, address);
            Assert.DoesNotContain(Address.GetAddresses(acct, ep), a => a.PublicIp == ip);
        }

        [Fact]
        public void InstanceIsNamedAndCategorisedByTags()
        {
            MachineInstance instance = Launch();
            instance.AddCategory(ep, "web");
            instance.AddCategory(ep, "db");
            instance.ChangeInstanceName(ep, "Front end");
            // Categories come back sorted, not in the order they were added.
            Assert.Equal(new[] { "db", "web" }, instance.Categories);
            // ToString gives the instance's name once one is set.
            Assert.Equal("Front end", instance.ToString());

            MachineInstance read = MachineInstance.GetSingleInstance(acct, ep, instance.InstanceId);
            Assert.Equal(new[] { "db", "web" }, read.Categories);
            Assert.Equal("Front end", ResourceTag.GetInstanceNameForInstanceID(acct, ep, instance.InstanceId));
            ResourceTag.ClearCategoryCache();
            // The category cache is cleared so the new category is listed.
            Assert.Contains("db", ResourceTag.GetCategories(acct, ep));

            read.RemoveCategory(ep, "web");
            Assert.Equal(new[] { "db" }, MachineInstance.GetSingleInstance(acct, ep, instance.InstanceId).Categories);

            // The name is stored as a tag with key "Instance Name" on a resource of type
            // "instance".
            ResourceTag name = ResourceTag.GetTags(acct, ep).Single(t => t.ResourceId == instance.InstanceId && t.Key == "Instance Name");
            Assert.Equal("instance", name.ResourceType);
            ResourceTag.DeleteTag(acct, ep, name);
            // With the name tag gone, both the name lookup and ToString fall back to the instance
            // id.
            Assert.Equal(instance.InstanceId, ResourceTag.GetInstanceNameForInstanceID(acct, ep, instance.InstanceId));
            Assert.Equal(instance.InstanceId, MachineInstance.GetSingleInstance(acct, ep, instance.InstanceId).ToString());
        }

        [Fact]
        public void ShutdownBehaviourOfAnInstanceIsRead()
        {
            MachineInstance instance = Launch();
            InstanceAttribute att = InstanceAttribute.GetInstanceAttribute(acct, ep, instance.InstanceId, InstanceAttributeType.InstanceInitiatedShutdownBehaviour);
            // The emulator's default shutdown behaviour is "stop".
            Assert.Equal("stop", att.InstanceInitiatedShutdownBehavior);
        }

        [Fact]
        public void ReservedInstanceOfferingsAreListed()
        {
            ReservedInstancesOffering offer = ReservedInstancesOffering.GetReservedInstancesOfferings(acct, ep).First();
            Assert.False(string.IsNullOrEmpty(offer.ReservedInstancesOfferingId));
            Assert.False(string.IsNullOrEmpty(offer.InstanceType));
            // Duration is only checked to be positive; its unit is not tested.
            Assert.True(offer.Duration > 0);
        }

        [Fact]
        public void ConsoleOutputIsReadAndReadinessFollowsItsMarkers()
        {
            MachineInstance instance = Launch();
            Assert.NotEmpty(instance.GetConsoleOutput(ep));
            // The emulator's boot log has neither "windows is ready to use" nor "starting datahub".
            Assert.False(MachineInstance.IsOperatingSystemReadyToUse(acct, ep, instance.InstanceId));
        }

        [Fact]
        public void ServiceErrorsReachTheConsoleAsTelroRiaExceptions()
        {
            // Ids of resources that do not exist; the wrapper's exception keeps the id in its
            // message.
            var missingVolume = Assert.Throws<TelroRiaException>(() => Volume.DeleteVolume(acct, ep, "vol-00000000"));
            Assert.Contains("vol-00000000", missingVolume.Message);
            Assert.Throws<TelroRiaException>(() => MachineInstance.GetSingleInstance(acct, ep, "i-00000000000000000"));
            // Adding a rule to a group that does not exist also throws.
            Assert.Throws<TelroRiaException>(() => SecurityGroup.AddIPAddressPermission(acct, ep, NewName("none"), "tcp", 22, 22, "0.0.0.0/0"));
            Assert.Throws<TelroRiaException>(() => Address.AssociateAdddress(acct, ep, Launch().InstanceId, "203.0.113.250"));

            // The password data is encrypted for the instance's own key pair: another pair's
            // private key does not decrypt it.
            string otherKey = KeyPair.CreateKeyPair(acct, NewName("key"), ep).KeyMaterial;
            Assert.ThrowsAny<Exception>(() => Launch().GetWindowsPassword(otherKey, ep));

            // Launches happen only when the result is enumerated.
            int count = MachineInstance.GetInstances(acct, ep).Count();
            // The result is never enumerated, so no instance is launched and the count stays the
            // same.
            MachineInstance.RunInstance(acct, ep, MachineImage.GetAllImages(acct, ep).First().ImageId, null, new List<string>(), "m1.small", 1, 1);
            Assert.Equal(count, MachineInstance.GetInstances(acct, ep).Count());

            // An endpoint nobody answers on.
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", "http://127.0.0.1:1");
            try
            {
                // A failed connection also surfaces as TelroRiaException.
                Assert.Throws<TelroRiaException>(() => MachineInstance.GetInstances(acct, ep));
            }
            finally
            {
                // Restored in finally so the other tests in the collection reach the emulator
                // again.
                Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", moto.Url);
            }
        }
    }
}
