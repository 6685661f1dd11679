/*
 * Models EC2 instances as objects built from DescribeInstances or RunInstances results, each
 * holding its reservation fields, instance fields, tags and the volumes whose InstanceId matches.
 * Static methods fetch instances for a region and build objects through the private constructor,
 * which copies instance fields first and then reservation fields. Instance methods send start,
 * stop, reboot, terminate, password and console requests for the stored InstanceId. The
 * tag-editing methods write a tag remotely through Tag.AddTags before swapping the matching entry
 * in the local Tags list, so the object reflects the change only after the remote call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Amazon.EC2.Model;
using Amazon.EC2;
using System.Xml.Linq;

namespace TelroRia.ModelExtensions
{
    /// <summary>
    /// Wraps one EC2 instance with its reservation details, tags and attached volumes. Calls that
    /// change the instance go through the account's client for the given region endpoint, and
    /// service errors come back as TelroRiaException.
    /// </summary>
    public class MachineInstance: Ec2ClassWrapperBase
    {
        /// <summary>
        /// PopulateFromRunningInstance reads this.AmazonAccount to wrap each tag, so it relies on
        /// the base constructor having already stored acct. Volumes is filtered from the given set
        /// by InstanceId, so callers may pass every volume in the region or none at all.
        /// </summary>
        private MachineInstance(Reservation r, RunningInstance ri, AmazonAccount acct, IEnumerable<Volume> volumes) : base(acct)
        {
            PopulateFromRunningInstance(ri);
            ReservationId = r.ReservationId;
            OwnerId = r.OwnerId;
            GroupNames = new List<string>();
            // GroupNames is a new list filled from the reservation's names, so later edits to it
            // don't change the reservation's own list.
            GroupNames.AddRange(r.GroupName);
            RequestorId = r.RequesterId;
            Volumes = (from v in volumes where v.InstanceId == ri.InstanceId select v).ToList();
        }

        private void PopulateFromRunningInstance(RunningInstance ri)
        {
            this.ImageId = ri.ImageId;
            this.InstanceId = ri.InstanceId;
            this.State = ri.InstanceState.Name;
            this.PrivateDnsName = ri.PrivateDnsName;
            this.PublicDnsName = ri.PublicDnsName;
            this.StateTransitionReason = ri.StateTransitionReason;
            this.KeyName = ri.KeyName;
            // int.Parse throws FormatException if the launch index string isn't a whole number,
            // and ArgumentNullException if it is null.
            this.AmiLaunchIndex = int.Parse(ri.AmiLaunchIndex);
            this.InstanceType = ri.InstanceType;
            // Placement and Monitoring may be absent; the two fields then become empty strings
            // rather than null.
            this.AvailabilityZone = (ri.Placement != null ? ri.Placement.AvailabilityZone : string.Empty);
            this.KernalId = ri.KernelId;
            this.RamDiskId = ri.RamdiskId;
            this.Platform = ri.Platform;
            this.MonitoringState = (ri.Monitoring != null ? ri.Monitoring.MonitoringState : string.Empty);
            this.SubnetId = ri.SubnetId;
            this.VpcId = ri.VpcId;
            this.PrivateIpAddress = ri.PrivateIpAddress;
            this.PublicIpAddress = ri.IpAddress;
            this.LaunchTime = ri.LaunchTime;
            // Each raw tag is wrapped together with the account, giving the Tags list that
            // Categories, ToString and the tag-editing methods read and change.
            this.Tags = (from t in ri.Tag
                         select new Tag (t, this.AmazonAccount)).ToList();
        }

        public string ReservationId { get; set; }
        public string OwnerId { get; set; }
        public List<string> GroupNames { get; private set; }
        public List<Tag> Tags { get; private set; }
        public string RequestorId { get; set; }

        // running instance items
        public string InstanceId { get; set; }
        public string ImageId { get; set; }
        public string State { get; set; }
        public string PrivateDnsName { get; set; }
        public string PublicDnsName { get; set; }
        public string StateTransitionReason { get; set; }
        public string KeyName { get; set; }
        public int AmiLaunchIndex { get; set; }

        public string InstanceType { get; set; }
        public string AvailabilityZone { get; set; }
        public string KernalId { get; set; }
        public string RamDiskId { get; set; }
        public string Platform { get; set; }
        public string MonitoringState { get; set; }
        public string SubnetId { get; set; }                
        public string VpcId { get; set; }
        public string PrivateIpAddress { get; set; }
        public string PublicIpAddress { get; set; }
        public string LaunchTime { get; set; }
        public List<Volume> Volumes { get; private set; }

        /// <summary>
        /// Volumes and the describe response are fetched as soon as this is called, but the
        /// returned query is lazy: new MachineInstance objects are built on each enumeration, all
        /// filtering the one volume list read here.
        /// </summary>
        public static IEnumerable<MachineInstance> GetInstances(AmazonAccount acct, string regionEndPoint)
        {
            List<Volume> _volumes = Volume.GetVolumes(acct, regionEndPoint);
            DescribeInstancesResponse response = GetResponse(acct, regionEndPoint);

            return from r in response.DescribeInstancesResult.Reservation
                   from inst in r.RunningInstance
                   select new MachineInstance(r, inst, acct, _volumes);
        }

        /// <summary>
        /// Letter case is ignored, so "Windows" and "WINDOWS" both count; a null Platform gives
        /// false.
        /// </summary>
        public bool IsWindows { get { return Platform != null && Platform.ToLower().Equals("windows"); } }

        public IEnumerable<string> Categories
        {
            get 
            {
                if (this.Tags != null)
                {
                    // Every tag keyed "category" in any letter case contributes; its value is
                    // split on ';' with empty pieces dropped, and all pieces are sorted. Example:
                    // "web;;db" yields db, web. The query is lazy and reruns on each enumeration.
                    return (from tag in Tags where tag.Key.ToLower() == "category" from s in tag.Value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries) select s).OrderBy(c => c);
                }
                return null;
            }        
        }
        public void AddCategory(string regionEndPoint, string category)
        {
            // The new category is appended after the sorted list with no duplicate check: with
            // "web;db" stored, adding "cache" writes "db;web;cache".
            List<string> cats = this.Categories.ToList();
            cats.Add(category);
            string x = string.Join(";", cats.ToArray());

            Tag newCat = Tag.NewTag(this.AmazonAccount, "Category", x);
            Tag.AddTags(this.AmazonAccount, regionEndPoint, new List<string>() { InstanceId }, new List<Tag>() { newCat });

            // Only the first local category tag is removed, and the loop breaks right after Remove
            // because changing a List while a foreach is still walking it throws
            // InvalidOperationException.
            foreach (Tag t in Tags)
            {
                if (t.Key.ToLower() == "category")
                {
                    Tags.Remove(t);
                    break;
                }
            }
            Tags.Add(newCat);
        }
        public void RemoveCategory(string regionEndPoint, string category)
        {
            List<string> cats = this.Categories.ToList();
            // Matching is case-sensitive and drops only the first occurrence; if nothing matches,
            // the same list is written back. Example: "db;web;db" minus "db" gives "web;db".
            foreach (string c in cats)
            {
                if (c.Equals(category))
                {
                    cats.Remove(c);
                    break;
                }
            }
            string x = string.Join(";", cats.ToArray());
            Tag newCat = Tag.NewTag(this.AmazonAccount, "Category", x);
            Tag.AddTags(this.AmazonAccount, regionEndPoint, new List<string>() { InstanceId }, new List<Tag>() { newCat });

            foreach (Tag t in Tags)
            {
                if (t.Key.ToLower() == "category")
                {
                    Tags.Remove(t);
                    break;
                }
            }
            Tags.Add(newCat);
        }

        public static MachineInstance GetSingleInstance(AmazonAccount acct, string regionEndPoint, string InstanceId)
        {
            try
            {
                // Volumes are looked up for this one instance, unlike GetInstances, which loads
                // the whole region's volumes.
                IEnumerable<Volume> vols = Volume.GetVolumesForInstance(acct, regionEndPoint, InstanceId);

                AmazonEC2 service = acct.GetAmazonAPIClient(regionEndPoint);
                DescribeInstancesRequest request = new DescribeInstancesRequest();
                request.InstanceId.Add(InstanceId);

                DescribeInstancesResponse response = service.DescribeInstances(request);

                // SingleOrDefault throws if the service returns more than one reservation. It
                // returns null when none are returned, and the next line then fails with a
                // NullReferenceException rather than an TelroRiaException.
                Reservation r = response.DescribeInstancesResult.Reservation.SingleOrDefault();

                // Single throws InvalidOperationException if the reservation holds no instance
                // with this ID or more than one; that exception is not converted to
                // TelroRiaException.
                return new MachineInstance(r, r.RunningInstance.Single(o => o.InstanceId == InstanceId), acct, vols);
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }
        }
        /// <summary>
        /// Returns the raw describe response for every instance in the region as XML, without
        /// building wrapper objects.
        /// </summary>
        public static XElement GetInstancesXml(AmazonAccount acct, string regionEndPoint)
        {
            DescribeInstancesResponse response = GetResponse(acct, regionEndPoint);
            return XElement.Parse(response.ToXML());
        }

        /// <summary>
        /// Shared by GetInstances, GetInstancesXml and IsInstanceRunning; the request names no
        /// instance IDs, so the response covers every instance the account can see in that region.
        /// </summary>
        private static DescribeInstancesResponse GetResponse(AmazonAccount acct, string regionEndpoint)
        {
            try
            {
                AmazonEC2 service = acct.GetAmazonAPIClient(regionEndpoint);
                DescribeInstancesRequest request = new DescribeInstancesRequest();

                return service.DescribeInstances(request);
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }        
        }
        public void RefreshVolumeList(string regionEndPoint)
        {
            // Replaces the whole list with a fresh query for this instance, so the volumes set by
            // the constructor are discarded.
            Volumes = Volume.GetVolumesForInstance(AmazonAccount, regionEndPoint, InstanceId).ToList();
        }

        /// <summary>
        /// Because this method uses yield return, nothing in it runs, not even the launch request,
        /// until the result is first enumerated, and each new enumeration sends another
        /// RunInstances request. min and max become MinCount and MaxCount.
        /// </summary>
        public static IEnumerable<MachineInstance> RunInstance(AmazonAccount acct, string regionEndPoint, string imageId, string keyPairName, List<string> securityGroupNames,string instanceSize, int max, int min)
        {
            List<RunningInstance> result;
            RunInstancesResponse response;
            IEnumerable<Volume> vols;
            try
            {
                // The volume list is read before the instances exist, so none of its entries can
                // match their new IDs; RefreshVolumeList reloads them later.
                vols = Volume.GetVolumes(acct, regionEndPoint);
                AmazonEC2 service = acct.GetAmazonAPIClient(regionEndPoint);
                RunInstancesRequest request = new RunInstancesRequest();

                request.ImageId = imageId;
                request.KeyName = keyPairName;
                request.SecurityGroup.AddRange(securityGroupNames);
                request.InstanceType = instanceSize;
                request.MinCount = (decimal)min;
                request.MaxCount = (decimal)max;

                response = service.RunInstances(request);

                // Results are copied out inside the try because C# forbids yield return in a try
                // block that has a catch clause; the yielding loop sits outside it.
                result = response.RunInstancesResult.Reservation.RunningInstance.ToList();
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }

            // Every object built here shares the one reservation from the response.
            foreach (RunningInstance ri in result)
            {
                yield return new MachineInstance(response.RunInstancesResult.Reservation, ri, acct, vols);
            }
        }

        public string TerminateRunningInstance(string regionEndPoint)
        {
            try
            {
                AmazonEC2 service = this.AmazonAccount.GetAmazonAPIClient (regionEndPoint);

                TerminateInstancesRequest request = new TerminateInstancesRequest();
                request.InstanceId.Add(InstanceId);

                TerminateInstancesResponse response = service.TerminateInstances(request);

                // the list of instances should always be of length 1
                return response.TerminateInstancesResult.TerminatingInstance.Select(o => o.CurrentState.Name).First();
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }
        }

        public string GetWindowsPassword(string privateKey, string regionEndPoint)
        {
            try
            {
                AmazonEC2 service = this.AmazonAccount.GetAmazonAPIClient(regionEndPoint);
                GetPasswordDataRequest request = new GetPasswordDataRequest();
                request.InstanceId = this.InstanceId;

                GetPasswordDataResponse response = service.GetPasswordData (request);
                // The password data arrives encrypted; it is handed with the caller's private key
                // to CryptoHelper.DecryptAdministratorPassword, and whatever that returns is
                // passed back.
                string encrypted = response.GetPasswordDataResult.PasswordData.Data;

                string result = CryptoHelper.DecryptAdministratorPassword(encrypted, privateKey);
                return result;
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }
            
        }

        /// <summary>
        /// Yields nothing; IsInstanceRunning passes it so that building a MachineInstance needs no
        /// volume lookup.
        /// </summary>
        private static IEnumerable<Volume> EmptyVolEnumeration()
        {
            yield break;
        }

        public static bool IsInstanceRunning(AmazonAccount acct, string regionEndPoint, string InstanceId)
        {
            try
            {
                AmazonEC2 service = acct.GetAmazonAPIClient(regionEndPoint);
                DescribeInstancesRequest request = new DescribeInstancesRequest();
                request.InstanceId.Add(InstanceId);

                DescribeInstancesResponse response = service.DescribeInstances(request);

                // Scans every instance returned by GetResponse for the region and keeps the one
                // whose ID matches; SingleOrDefault gives null when none does.
                MachineInstance result = (from r in GetResponse(acct, regionEndPoint).DescribeInstancesResult.Reservation
                                          from runninginst in r.RunningInstance
                                          select new { r, runninginst }).Where(a => a.runninginst.InstanceId == InstanceId).Select(a => new MachineInstance(a.r, a.runninginst, acct,EmptyVolEnumeration())).SingleOrDefault();

                // An unknown ID gives false, and the comparison with "running" is case-sensitive.
                return (result == null ? false : result.State.Equals("running"));
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }
        }

        public static bool IsOperatingSystemReadyToUse(AmazonAccount acct, string regionEndPoint, string InstanceId)
        {
            try
            {
                AmazonEC2 service = acct.GetAmazonAPIClient(regionEndPoint);
                GetConsoleOutputRequest request = new GetConsoleOutputRequest();
                request.InstanceId = InstanceId;

                GetConsoleOutputResponse response = service.GetConsoleOutput(request);
                string output = response.GetConsoleOutputResult.ConsoleOutput.Output;
                // A null output means the service has no console text yet, so the OS counts as not
                // ready.
                if (output == null)
                {
                    return false;
                }
                // Console output is Base64; it is decoded as UTF-8 and lowercased so the two
                // phrase checks ignore letter case. Text that isn't valid Base64 throws
                // FormatException, which is not converted.
                string xml = Encoding.UTF8.GetString(Convert.FromBase64String(output)).ToLower ();

                return (xml.Contains("windows is ready to use") || xml.Contains("starting datahub"));
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }
        }
        public string GetConsoleOutput(string regionEndPoint)
        {
            try
            {
                AmazonEC2 service = this.AmazonAccount.GetAmazonAPIClient(regionEndPoint);
                GetConsoleOutputRequest request = new GetConsoleOutputRequest();
                request.InstanceId = InstanceId;

                GetConsoleOutputResponse response = service.GetConsoleOutput(request);
                string output = response.GetConsoleOutputResult.ConsoleOutput.Output;
                // Here a missing output gives null, and the decoded text keeps its original letter
                // case.
                if (output == null)
                {
                    return null;
                }
                string xml = Encoding.UTF8.GetString(Convert.FromBase64String(output));
                return xml;
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }        
        }

        public override string ToString()
        {
            // Tag keys are lowercased and stripped of spaces, so "Instance Name" and
            // "InstanceName" both match; SingleOrDefault throws if two tags match, and with none
            // the InstanceId is returned.
            Tag name = Tags.Where(t => t.Key.ToLower().Replace (" ",string.Empty).Equals("instancename")).SingleOrDefault ();
            return (name != null ? name.Value : InstanceId);
        }

        public string Start(string regionEndPoint)
        {
            try
            {
                AmazonEC2 service = this.AmazonAccount.GetAmazonAPIClient(regionEndPoint);
                StartInstancesRequest request = new StartInstancesRequest();
                request.InstanceId.Add(InstanceId);

                StartInstancesResponse response = service.StartInstances(request);

                // An empty result gives string.Empty, whereas Stop returns null in the same case;
                // more than one entry throws InvalidOperationException.
                InstanceStateChange result = response.StartInstancesResult.StartingInstances.SingleOrDefault();
                return (result != null ? result.CurrentState.Name : string.Empty);
            } 
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }
        }
        public string Stop(string regionEndPoint)
        {
            try
            {
                AmazonEC2 service = this.AmazonAccount.GetAmazonAPIClient(regionEndPoint);
                StopInstancesRequest request = new StopInstancesRequest();
                request.InstanceId.Add(InstanceId);

                var response = service.StopInstances(request);
                // Mapping to the state name before SingleOrDefault means an empty list yields
                // null.
                return response.StopInstancesResult.StoppingInstances.Select(o => o.CurrentState.Name).SingleOrDefault();
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }        
        }

        public void ChangeInstanceName(string regionEndPoint, string name)
        {
            // "Instance Name" is the key ToString finds after lowercasing and stripping spaces.
            Tag newName = Tag.NewTag(AmazonAccount, "Instance Name", name);
            Tag.AddTags(AmazonAccount, regionEndPoint, new List<string>() { this.InstanceId }, new List<Tag>() { newName });
            foreach (Tag t in Tags)
            {
                // The local match keeps the space, unlike ToString, so only keys reading "instance
                // name" in some letter case are replaced.
                if (t.Key.ToLower() == "instance name")
                {
                    Tags.Remove(t);
                    break;
                }
            }
            Tags.Add(newName);
        }
        public void Reboot(string regionEndPoint)
        {
            try
            {
                AmazonEC2 service = this.AmazonAccount.GetAmazonAPIClient(regionEndPoint);
                RebootInstancesRequest request = new RebootInstancesRequest();
                request.InstanceId.Add(InstanceId);

                // The response is discarded, so success is known only by the absence of an
                // exception.
                service.RebootInstances(request);

            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }        
        }
    }

    
}
