/*
 * Sends one RACP request and gathers the replies. execute subscribes CharValueUpdated to the RACP,
 * measurement and context characteristics, then writes the request buffer to RACP. Measurement and
 * context notifications are collected, with duplicates dropped by sequence number. The next RACP
 * notification ends the request: contexts are attached to measurements with the same sequence
 * number, the response code is read, the state manager is told, and the measurements are raised as
 * an event. cleanUp unsubscribes and starts fresh lists.
 */
using System;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;
using System.Collections.Generic;
using System.Linq;

namespace Telvimex.BLELib.Profile.Core
{
    public class RequestProcessState : AbstractState<StateManager>
    {
        private GlucoseMeasurementParser measurementParser;
        private GlucoseContextParser contextParser;

        private byte[] buffer { get;set; }
        /// <summary>
        /// cleanUp replaces these lists instead of clearing them, so a list already handed to event
        /// listeners keeps its contents.
        /// </summary>
        public IList<GlucoseMeasurement> measurementList;
        public IList<GlucoseMeasurementContext> contextList;

        public RequestProcessState (StateManager mgr, Byte[] buffer)
            : base(mgr) 
        {
            measurementParser = new GlucoseMeasurementParser ();
            contextParser = new GlucoseContextParser ();
            measurementList = new List<GlucoseMeasurement> ();
            contextList = new List<GlucoseMeasurementContext> ();

            // The request bytes are stored untouched and written to RACP only when execute runs.
            this.buffer = buffer;
        }

        public override void execute()
        {
            //register characteristic notification event handler
            IGattCharacteristic racpChar = stateMgr.GlucoseService.GetCharacteristics (BleUuid.Glucose.Characteristic.Racp);
            // Removing each handler before adding it keeps a single subscription if execute runs
            // again without cleanUp.
            if ( racpChar != null ) {
                racpChar.WroteCharacteristicValues -= WroteCharForRacpEventHandler;
                racpChar.WroteCharacteristicValues += WroteCharForRacpEventHandler;

                racpChar.ValueUpdated -= CharValueUpdated;
                racpChar.ValueUpdated += CharValueUpdated;
            }

            IGattCharacteristic gmChar = stateMgr.GlucoseService.GetCharacteristics (BleUuid.Glucose.Characteristic.GlucoseMeasurement);
            if (gmChar != null ) {
                gmChar.ValueUpdated -= CharValueUpdated;
                gmChar.ValueUpdated += CharValueUpdated;
            }

            IGattCharacteristic gcChar = stateMgr.GlucoseService.GetCharacteristics (BleUuid.Glucose.Characteristic.GlucoseContext);
            if (gcChar != null ) {
                gcChar.ValueUpdated -=CharValueUpdated;
                gcChar.ValueUpdated +=CharValueUpdated;
            }

            // With no RACP characteristic, the response is reported at once, with nothing written
            // and no measurements event raised.
            if ( racpChar == null ) {
                stateMgr.OnRequestResponseReceived ();
                return;
            }
            //send request
            racpChar.Write (buffer);
        }

        private void CharValueUpdated(object sender, CharacteristicEventArgs e) {

            if ( e.Characteristic.ID.Equals (BleUuid.Glucose.Characteristic.GlucoseMeasurement)) {

                if ( e.Characteristic.Value != null ) {

                    var gm = (GlucoseMeasurement) this.measurementParser.Parse (e.Characteristic.Value);


                    // Keeps the first measurement seen for each sequence number, so repeated
                    // notifications of the same record are ignored.
                    if( this.measurementList.
                        FirstOrDefault(temp => temp.GetSequenceNumber() == gm.GetSequenceNumber())
                        == null) {

                        this.measurementList.Add (gm);
                    }

                }

            } else if ( e.Characteristic.ID.Equals (BleUuid.Glucose.Characteristic.Racp)) {
                // Merging must happen before the event args are built, so listeners receive
                // measurements that already carry their contexts.
                mergeData();
                var eventArgs = new GlucoseMeasuerementEventArgs();
                eventArgs.responseCode = GetRacpResponseCode(e.Characteristic.Value);
                eventArgs.measurementList = this.measurementList;

                // The state manager is notified before the event is raised, which is the order the
                // two observers see the response in.
                stateMgr.OnRequestResponseReceived();
                stateMgr.GlucoseService.RiseGlucoseMeasurementsReceivedEvent( this, eventArgs );

            } else if ( e.Characteristic.ID.Equals (BleUuid.Glucose.Characteristic.GlucoseContext)) {

                if ( e.Characteristic.Value != null ) {

                    var gc =(GlucoseMeasurementContext) this.contextParser.Parse (e.Characteristic.Value);

                    // Contexts the parser rejects come back as null and are dropped; duplicates by
                    // sequence number are ignored too.
                    if( gc != null && this.contextList.
                        FirstOrDefault(temp => temp.GetSequenceNo() == gc.GetSequenceNo())
                        == null) {

                        this.contextList.Add (gc);
                    }
                }
            }
        }

        private static void WroteCharForRacpEventHandler( object sender, CharacteristicEventArgs e ){

            

        }

        private void mergeData () {
            foreach( GlucoseMeasurementContext context in this.contextList ) {

                // A context whose sequence number matches no measurement is silently left
                // unattached.
                var meas = this.measurementList.FirstOrDefault(p => p.GetSequenceNumber() == context.GetSequenceNo());
                if ( meas != null ) {

                    meas.SetContext( context );
                }
            }
        }

        /// <summary>
        /// Reads four bytes in order and casts only the fourth to ResponseCode; the first three are
        /// discarded. Example: bytes 06 00 01 05 give ResponseCode value 5.
        /// </summary>
        private static ResponseCode GetRacpResponseCode( Byte[] buffer1 ) {
            var byteStreamReader = new ByteBufferReader( buffer1, EndianType.LittleEndian );
            byte op;
            byteStreamReader.GetByte (out op);

            byte filter;
            byteStreamReader.GetByte (out filter);

            byte tempOperand;
            byteStreamReader.GetByte (out tempOperand);

            byte keyByte;
            byteStreamReader.GetByte (out keyByte);

            return (ResponseCode)keyByte;
        }

        public override void cleanUp() 
        {
            IGattCharacteristic racpChar = stateMgr.GlucoseService.GetCharacteristics (BleUuid.Glucose.Characteristic.Racp);
            if ( racpChar != null ) {
                // This subscription is removed here separately because UnregisterEvent only
                // detaches ValueUpdated.
                racpChar.WroteCharacteristicValues -= WroteCharForRacpEventHandler;
            }

            this.UnregisterEvent (BleUuid.Glucose.Characteristic.Racp);
            this.UnregisterEvent (BleUuid.Glucose.Characteristic.GlucoseMeasurement);
            this.UnregisterEvent (BleUuid.Glucose.Characteristic.GlucoseContext);

            // Fresh lists make the next request start empty without touching the lists passed to
            // earlier listeners.
            measurementList = new List<GlucoseMeasurement> ();
            contextList = new List<GlucoseMeasurementContext> ();
        }

        private void UnregisterEvent(Guid charId) {
            IGattCharacteristic gattChar = stateMgr.GlucoseService.GetCharacteristics (charId);
            if ( gattChar != null ) {
                gattChar.ValueUpdated -= CharValueUpdated;
            }
        }

    }
}
