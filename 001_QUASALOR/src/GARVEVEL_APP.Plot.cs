/*
 * Builds three time-domain plots and, when chosen, three magnitude spectra from the channel tables
 * dt_cha, dt_chb and dt_chc. Each table is read as a time column 0 and a value column 1. The click
 * handler picks one row range from the X-limit boxes and rescales each channel's values by its own
 * gain and offset into a temp table with a fresh time axis starting at 0. When the channel's
 * filter box asks for it, a Savitzky-Golay smoothing then runs over that table. Spectra are
 * computed from the temp tables with NMath's forward FFT, shifted so the frequency axis is centred
 * on 0 Hz, and written to the fft tables before they fill the FFT charts. A last pass over the
 * temp tables finds each channel's minimum and maximum, plots the points and sets axis limits and
 * styling; the steps share class fields (range, gains, widths, min/max, the counter i), so they
 * must run in this order.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CenterSpace.NMath.Core;
namespace QUASALOR
{
    public partial class GARVEVEL_APP
    {
        private void Button_PLOT_Click(object sender, System.EventArgs e)
        {
            // The button is off while the plot is built: the DoEvents calls below would otherwise let
            // a second click start a nested plot over the same tables. It comes back on at the end,
            // also when a step throws.
            Button_PLOT.Enabled = false;
            try
            {
                // Timer1 is switched on for the whole build and off at the end; lineCount and
                // Label_GS are reset and shown first, and DoEvents lets the label appear before
                // the heavy work starts.
                Timer1.Enabled = true;
                lineCount = 0;
                Label_GS.Text = "";
                Label_GS.Visible = true;
                Application.DoEvents();

                // The six charts are hidden while their series and axes are rebuilt, and are shown
                // together only after the last axis setting, so no half-filled chart is visible.
                Chart_CHA.Visible = false;
                Chart_CHB.Visible = false;
                Chart_CHC.Visible = false;
                Chart_CHA_FFT.Visible = false;
                Chart_CHB_FFT.Visible = false;
                Chart_CHC_FFT.Visible = false;

                // Both kinds of working table and every series are emptied first, because every
                // later step appends with Rows.Add or Points.AddXY; without this a second plot
                // would stack on the rows and points of the first.
                dt_cha_temp.Clear();
                dt_chb_temp.Clear();
                dt_chc_temp.Clear();
                dt_cha_fft.Clear();
                dt_chb_fft.Clear();
                dt_chc_fft.Clear();
                Chart_CHA.Series["CHA"].Points.Clear();
                Chart_CHB.Series["CHB"].Points.Clear();
                Chart_CHC.Series["CHC"].Points.Clear();
                Chart_CHA_FFT.Series["CHA"].Points.Clear();
                Chart_CHB_FFT.Series["CHB"].Points.Clear();
                Chart_CHC_FFT.Series["CHC"].Points.Clear();

                // The default range is every row of dt_cha. The same row indices are then used to
                // read dt_chb and dt_chc, so those tables need at least as many rows.
                start_address = 0;
                end_address = dt_cha.Rows.Count - 1;

                Application.DoEvents();

                // Empty boxes keep the defaults; any other text must parse as an integer or
                // Convert.ToInt32 throws.
                if (TextBox_Xmin.Text != "") start_address = Convert.ToInt32(TextBox_Xmin.Text);
                if (TextBox_Xmax.Text != "") end_address = Convert.ToInt32(TextBox_Xmax.Text);
                // Limits outside the table are brought back to its first and last rows.
                if (start_address < 0) start_address = 0;
                if (end_address > dt_cha.Rows.Count - 1) end_address = dt_cha.Rows.Count - 1;
                // A range that is empty or reversed after clamping falls back to the whole table.
                // For example, with 1000 rows, Xmin 5000 and no Xmax give start 5000 and end 999,
                // so both reset to 0 and 999; Xmax -5 resets the same way. When the table has at
                // least two rows, this leaves end_address above start_address, so the row
                // start_address + 1 read for the time step below exists.
                if (end_address <= start_address)
                {
                    start_address = 0;
                    end_address = dt_cha.Rows.Count - 1;
                }

                // Running minimum and maximum start at plus and minus 10,000,000 so that, for data
                // inside that span, the first value scanned in the final loop replaces them.
                cha_min = 10000000;
                chb_min = 10000000;
                chc_min = 10000000;
                cha_max = -10000000;
                chb_max = -10000000;
                chc_max = -10000000;

                //Change Gain And Offset

                cha_a = Convert.ToDouble(TextBox_CHA_A.Text);
                chb_a = Convert.ToDouble(TextBox_CHB_A.Text);
                chc_a = Convert.ToDouble(TextBox_CHC_A.Text);
                cha_b = Convert.ToDouble(TextBox_CHA_B.Text);
                chb_b = Convert.ToDouble(TextBox_CHB_B.Text);
                chc_b = Convert.ToDouble(TextBox_CHC_B.Text);

                Application.DoEvents();

                //Get If Smooth||Filter
                if (TextBox_CHA_FILTER.Text != "") smooth_a = Convert.ToInt32(TextBox_CHA_FILTER.Text); else smooth_a = 0;
                if (TextBox_CHB_FILTER.Text != "") smooth_b = Convert.ToInt32(TextBox_CHB_FILTER.Text); else smooth_b = 0;
                if (TextBox_CHC_FILTER.Text != "") smooth_c = Convert.ToInt32(TextBox_CHC_FILTER.Text); else smooth_c = 0;

                Application.DoEvents();

                // Smoothing is capped so that its window of 2 * smooth + 3 points fits in the range.
                // Otherwise the window would ask for more points than the range holds.
                if (smooth_a >= (end_address - start_address - 2) / 2) smooth_a = (end_address - start_address - 2) / 2;
                if (smooth_b >= (end_address - start_address - 2) / 2) smooth_b = (end_address - start_address - 2) / 2;
                if (smooth_c >= (end_address - start_address - 2) / 2) smooth_c = (end_address - start_address - 2) / 2;

                Application.DoEvents();

                // A negative width typed in the box becomes 0 here and selects the unsmoothed
                // path. The cap above cannot go below 0, because the smallest range gives (1 - 2)
                // / 2, which C# integer division truncates to 0.
                if (smooth_a <= 0) smooth_a = 0;
                if (smooth_b <= 0) smooth_b = 0;
                if (smooth_c <= 0) smooth_c = 0;

                Application.DoEvents();

                // Each channel's temp table is filled by exactly one of two blocks, because their
                // conditions are complementary: this one when its width is 0, the later one when
                // it is not. Either way the table ends with end_address - start_address + 1 rows.
                // The final plotting loop depends on that, because it reads all three temp tables
                // at the same index.
                if (smooth_a == 0)
                {
                    // The time column is rebuilt rather than copied. It starts at 0 and steps by
                    // the difference between the first two time values of the range, so the
                    // original timestamps only set that step. For example, rows at 2.000 s and
                    // 2.001 s give a 0.001 s step and times 0, 0.001, 0.002 and so on.
                    time = 0;
                    // Column 0 is read through its string form and double.Parse, so either a
                    // number or numeric text in the current culture's format works there.
                    time_stamp = double.Parse(Convert.ToString(dt_cha.Rows[start_address + 1][0])) - double.Parse(Convert.ToString(dt_cha.Rows[start_address][0])); ;
                    for (i = start_address; i <= end_address; i++)
                    {
                        Application.DoEvents();

                        // Row layout of every temp table: column 0 is the time, column 1 the value
                        // after gain and offset.
                        dt_cha_temp.Rows.Add(new object[] { time, (((cha_a * Convert.ToDouble(dt_cha.Rows[i][1])) + cha_b)) });
                        time = time + time_stamp;

                        Application.DoEvents();
                    }
                }

                // Channel B repeats channel A's unsmoothed path with its own table, gain, offset
                // and time step.
                if (smooth_b == 0)
                {
                    time = 0;

                    time_stamp = double.Parse(Convert.ToString(dt_chb.Rows[start_address + 1][0])) - double.Parse(Convert.ToString(dt_chb.Rows[start_address][0])); ;
                    for (i = start_address; i <= end_address; i++)
                    {
                        Application.DoEvents();

                        dt_chb_temp.Rows.Add(new object[] { time, (((chb_a * Convert.ToDouble(dt_chb.Rows[i][1])) + chb_b)) });
                        time = time + time_stamp;

                        Application.DoEvents();
                    }
                }

                // Channel C likewise; its time step comes from dt_chc, so the three channels get
                // different time axes if their tables' first steps differ.
                if (smooth_c == 0)
                {
                    time = 0;

                    time_stamp = double.Parse(Convert.ToString(dt_chc.Rows[start_address + 1][0])) - double.Parse(Convert.ToString(dt_chc.Rows[start_address][0])); ;
                    for (i = start_address; i <= end_address; i++)
                    {
                        Application.DoEvents();

                        dt_chc_temp.Rows.Add(new object[] { time, (((chc_a * Convert.ToDouble(dt_chc.Rows[i][1])) + chc_b)) });
                        time = time + time_stamp;

                        Application.DoEvents();
                    }
                }

                // Smoothed path for channel A: the same scaled rows are built first, then the
                // Savitzky-Golay filter replaces column 1 in place, leaving the time column as it
                // was.
                if (smooth_a != 0)
                {
                    time = 0;

                    time_stamp = double.Parse(Convert.ToString(dt_cha.Rows[start_address + 1][0])) - double.Parse(Convert.ToString(dt_cha.Rows[start_address][0])); ;
                    for (i = start_address; i <= end_address; i++)
                    {
                        Application.DoEvents();

                        dt_cha_temp.Rows.Add(new object[] { time, (((cha_a * Convert.ToDouble(dt_cha.Rows[i][1])) + cha_b)) });
                        time = time + time_stamp;

                        Application.DoEvents();
                    }


                    // The filter takes smooth_a + 1 points on each side plus the centre point, a
                    // window of 2 * smooth_a + 3 points, and fits a polynomial of degree 3. For
                    // smooth_a = 2 that is 3 + 1 + 3 = 7 points.
                    SavitzkyGolayFilter Filter = new SavitzkyGolayFilter(smooth_a + 1, smooth_a + 1, 3);
                    // Values pass through a FloatVector, so they are rounded to single precision
                    // before the cast to DoubleVector hands them to the filter.
                    FloatVector input = new FloatVector(dt_cha_temp.Rows.Count);

                    for (i = 0; i <= dt_cha_temp.Rows.Count - 1; i++)
                    {
                        input[i] = Convert.ToSingle(dt_cha_temp.Rows[i][1]);
                        Application.DoEvents();
                    }

                    // The write-back loop reads output by the same index as the table rows, so it
                    // expects output to be at least as long as the input.
                    DoubleVector output = Filter.Filter((DoubleVector)input);
                    for (i = 0; i <= dt_cha_temp.Rows.Count - 1; i++)
                    {
                        dt_cha_temp.Rows[i][1] = output[i];
                        Application.DoEvents();
                    }

                }

                // Channel B's smoothed path, the same steps with smooth_b and dt_chb.
                if (smooth_b != 0)
                {
                    time = 0;

                    time_stamp = double.Parse(Convert.ToString(dt_chb.Rows[start_address + 1][0])) - double.Parse(Convert.ToString(dt_chb.Rows[start_address][0])); ;
                    for (i = start_address; i <= end_address; i++)
                    {
                        Application.DoEvents();

                        dt_chb_temp.Rows.Add(new object[] { time, (((chb_a * Convert.ToDouble(dt_chb.Rows[i][1])) + chb_b)) });
                        time = time + time_stamp;

                        Application.DoEvents();
                    }

                    SavitzkyGolayFilter Filter = new SavitzkyGolayFilter(smooth_b + 1, smooth_b + 1, 3);
                    FloatVector input = new FloatVector(dt_chb_temp.Rows.Count);

                    for (i = 0; i <= dt_chb_temp.Rows.Count - 1; i++)
                    {
                        input[i] = Convert.ToSingle(dt_chb_temp.Rows[i][1]);
                        Application.DoEvents();
                    }

                    DoubleVector output = Filter.Filter((DoubleVector)input);
                    for (i = 0; i <= dt_chb_temp.Rows.Count - 1; i++)
                    {
                        dt_chb_temp.Rows[i][1] = output[i];
                        Application.DoEvents();
                    }

                }

                // Channel C's smoothed path, the same steps with smooth_c and dt_chc.
                if (smooth_c != 0)
                {
                    time = 0;
  
                    time_stamp = double.Parse(Convert.ToString(dt_chc.Rows[start_address + 1][0])) - double.Parse(Convert.ToString(dt_chc.Rows[start_address][0])); ;
                    for (i = start_address; i <= end_address; i++)
                    {
                        Application.DoEvents();

                        dt_chc_temp.Rows.Add(new object[] { time, (((chc_a * Convert.ToDouble(dt_chc.Rows[i][1])) + chc_b)) });
                        time = time + time_stamp;

                        Application.DoEvents();
                    }

                    SavitzkyGolayFilter Filter = new SavitzkyGolayFilter(smooth_c + 1, smooth_c + 1, 3);
                    FloatVector input = new FloatVector(dt_chc_temp.Rows.Count);

                    for (i = 0; i <= dt_chc_temp.Rows.Count - 1; i++)
                    {
                        input[i] = Convert.ToSingle(dt_chc_temp.Rows[i][1]);
                        Application.DoEvents();
                    }

                    DoubleVector output = Filter.Filter((DoubleVector)input);
                    for (i = 0; i <= dt_chc_temp.Rows.Count - 1; i++)
                    {
                        dt_chc_temp.Rows[i][1] = output[i];
                        Application.DoEvents();
                    }

                }

                // The spectrum is taken from dt_cha_temp, so it reflects the gain, offset and any
                // smoothing above, over all N rows of the range.
                if (CheckBox_CHA_FFT.Checked)
                {
                
                    DoubleVector input = new DoubleVector(dt_cha_temp.Rows.Count);
                    DoubleVector output = new DoubleVector(dt_cha_temp.Rows.Count);

                    for (i = 0; i <= dt_cha_temp.Rows.Count - 1; i++)
                    {
                        input[i] = Convert.ToDouble(dt_cha_temp.Rows[i][1]);
                        Application.DoEvents();
                    }

                    // The transform length is the row count N. ForwardScaleFactor comes from
                    // TextBox_SF_CHA with no empty check and scales every output value; a factor
                    // of 1/N, for example, divides each magnitude by N.
                    DoubleForward1DFFT FFT = new DoubleForward1DFFT(dt_cha_temp.Rows.Count);
                    FFT.ForwardScaleFactor = Convert.ToDouble(TextBox_SF_CHA.Text);
                    FFT.FFT(input, ref output);
                    // The real-input transform leaves its output in a packed form. The signal
                    // reader unpacks it into all N complex bins, both halves, which the rotation
                    // below needs.
                    DoubleSymmetricSignalReader signal_reader = FFT.GetSignalReader(output);
                    DoubleComplex[] full_fft = signal_reader.UnpackFullToArray();
                    // The bins come 0 Hz first, with the negative frequencies in the upper half; they are
                    // rotated so that the spectrum runs from the lowest frequency up.
                    full_fft = full_fft.Skip(full_fft.Length - full_fft.Length / 2).Concat(full_fft.Take(full_fft.Length - full_fft.Length / 2)).ToArray();

                    // The sampling rate fs is 1 divided by the first time step of the original
                    // table, the same step used for the time axis.
                    time_stamp = double.Parse(Convert.ToString(dt_cha.Rows[start_address + 1][0])) - double.Parse(Convert.ToString(dt_cha.Rows[start_address][0])); ;
                    frequency = (1 / time_stamp);
                    // The bins were rotated above so that 0 Hz sits at row N/2, and the x axis steps by
                    // fs/N, each bin at its own frequency. For example, with a 0.001 s step, fs = 1000
                    // Hz. With N = 100 rows, each step is 10 Hz, and x goes from -500 to +490.
                    frq_stamp = frequency / dt_cha_temp.Rows.Count;
                    frequency = 0;

                    // frequency_global is the offset subtracted from every x value: fs * (N / 2) /
                    // N, with N / 2 an integer division. For odd N it still matches the rotation
                    // above. With fs = 1000 Hz and N = 101, N / 2 = 50 and the offset is 1000 * 50
                    // / 101 ≈ 495.05 Hz. Row 50, where the rotation put 0 Hz, gets x = 50 * 9.90 -
                    // 495.05 = 0.
                    frequency_global = 1 / (double.Parse(Convert.ToString(dt_cha.Rows[start_address + 1][0])) - double.Parse(Convert.ToString(dt_cha.Rows[start_address][0])));
                    frequency_global = frequency_global * (dt_cha_temp.Rows.Count / 2) / dt_cha_temp.Rows.Count;

                    // Each row stores x = i * fs / N - frequency_global and the magnitude sqrt(re²
                    // + im²) of bin i. With the log box checked it stores 20 * log10 of that
                    // magnitude, in decibels, and a bin of exactly 0 gives negative infinity.
                    for (i = 0; i <= (dt_cha_temp.Rows.Count - 1); i++)
                    {
                        if (CheckBox_CHA_LOG.Checked)
                        {
                            dt_cha_fft.Rows.Add(new object[] { (frequency - frequency_global), 20 * Math.Log10(Math.Pow((Math.Pow(full_fft[i].Real, 2) + Math.Pow(full_fft[i].Imag, 2)), 0.5)) });
                        }
                        else
                        {
                            dt_cha_fft.Rows.Add(new object[] { (frequency - frequency_global), Math.Pow((Math.Pow(full_fft[i].Real, 2) + Math.Pow(full_fft[i].Imag, 2)), 0.5) });
                        }
                        frequency = frequency + frq_stamp;
                        Application.DoEvents();
                    }

                    // The loop starts at row 1, so row 0, the lowest frequency, stays in
                    // dt_cha_fft but is not plotted. X values go in as strings rounded to one
                    // decimal, so the chart uses them as axis labels, which the tooltip's
                    // #AXISLABEL shows; y is rounded to one decimal.
                    for (i = 1; i <= (dt_cha_fft.Rows.Count - 1); i++)
                    {
                        Chart_CHA_FFT.Series["CHA"].Points.AddXY(Math.Round(double.Parse(Convert.ToString(dt_cha_fft.Rows[i][0])), 1).ToString(), Math.Round(double.Parse(Convert.ToString(dt_cha_fft.Rows[i][1])), 1));
                        // The tooltip is a series property, so setting it on each pass leaves the
                        // same value: each point's label and y value.
                        Chart_CHA_FFT.Series["CHA"].ToolTip = "#AXISLABEL : #VALY";
                        Application.DoEvents();
                    }
                }

                // Channel B's spectrum, the same steps with dt_chb_temp, TextBox_SF_CHB and
                // CheckBox_CHB_LOG.
                if (CheckBox_CHB_FFT.Checked)
                {
                    DoubleVector input = new DoubleVector(dt_chb_temp.Rows.Count);
                    DoubleVector output = new DoubleVector(dt_chb_temp.Rows.Count);

                    for (i = 0; i <= dt_chb_temp.Rows.Count - 1; i++)
                    {
                        input[i] = Convert.ToDouble(dt_chb_temp.Rows[i][1]);
                        Application.DoEvents();
                    }

                    DoubleForward1DFFT FFT = new DoubleForward1DFFT(dt_chb_temp.Rows.Count);
                    FFT.ForwardScaleFactor = Convert.ToDouble(TextBox_SF_CHB.Text);
                    FFT.FFT(input, ref output);
                    DoubleSymmetricSignalReader signal_reader = FFT.GetSignalReader(output);
                    DoubleComplex[] full_fft = signal_reader.UnpackFullToArray();
                    full_fft = full_fft.Skip(full_fft.Length - full_fft.Length / 2).Concat(full_fft.Take(full_fft.Length - full_fft.Length / 2)).ToArray();

                    time_stamp = double.Parse(Convert.ToString(dt_chb.Rows[start_address + 1][0])) - double.Parse(Convert.ToString(dt_chb.Rows[start_address][0])); ;
                    frequency = (1 / time_stamp);
                    frq_stamp = frequency / dt_chb_temp.Rows.Count;
                    frequency = 0;

                    frequency_global = 1 / (double.Parse(Convert.ToString(dt_chb.Rows[start_address + 1][0])) - double.Parse(Convert.ToString(dt_chb.Rows[start_address][0])));
                    frequency_global = frequency_global * (dt_chb_temp.Rows.Count / 2) / dt_chb_temp.Rows.Count;

                    for (i = 0; i <= (dt_chb_temp.Rows.Count - 1); i++)
                    {
                        if (CheckBox_CHB_LOG.Checked)
                        {
                            dt_chb_fft.Rows.Add(new object[] { (frequency - frequency_global), 20 * Math.Log10(Math.Pow((Math.Pow(full_fft[i].Real, 2) + Math.Pow(full_fft[i].Imag, 2)), 0.5)) });
                        }
                        else
                        {
                            dt_chb_fft.Rows.Add(new object[] { (frequency - frequency_global), Math.Pow((Math.Pow(full_fft[i].Real, 2) + Math.Pow(full_fft[i].Imag, 2)), 0.5) });
                        }

                        frequency = frequency + frq_stamp;
                        Application.DoEvents();
                    }

                    for (i = 1; i <= (dt_chb_fft.Rows.Count - 1); i++)
                    {
                        Chart_CHB_FFT.Series["CHB"].Points.AddXY(Math.Round(double.Parse(Convert.ToString(dt_chb_fft.Rows[i][0])), 1).ToString(), Math.Round(double.Parse(Convert.ToString(dt_chb_fft.Rows[i][1])), 1));
                        Chart_CHB_FFT.Series["CHB"].ToolTip = "#AXISLABEL : #VALY";
                        Application.DoEvents();
                    }
                }

                // Channel C's spectrum, the same steps with dt_chc_temp, TextBox_SF_CHC and
                // CheckBox_CHC_LOG.
                if (CheckBox_CHC_FFT.Checked)
                {
                    DoubleVector input = new DoubleVector(dt_chc_temp.Rows.Count);
                    DoubleVector output = new DoubleVector(dt_chc_temp.Rows.Count);

                    for (i = 0; i <= dt_chc_temp.Rows.Count - 1; i++)
                    {
                        input[i] = Convert.ToDouble(dt_chc_temp.Rows[i][1]);
                        Application.DoEvents();
                    }

                    DoubleForward1DFFT FFT = new DoubleForward1DFFT(dt_chc_temp.Rows.Count);
                    FFT.ForwardScaleFactor = Convert.ToDouble(TextBox_SF_CHC.Text);
                    FFT.FFT(input, ref output);
                    DoubleSymmetricSignalReader signal_reader = FFT.GetSignalReader(output);
                    DoubleComplex[] full_fft = signal_reader.UnpackFullToArray();
                    full_fft = full_fft.Skip(full_fft.Length - full_fft.Length / 2).Concat(full_fft.Take(full_fft.Length - full_fft.Length / 2)).ToArray();

                    time_stamp = double.Parse(Convert.ToString(dt_chc.Rows[start_address + 1][0])) - double.Parse(Convert.ToString(dt_chc.Rows[start_address][0])); ;
                    frequency = (1 / time_stamp);
                    frq_stamp = frequency / dt_chc_temp.Rows.Count;
                    frequency = 0;

                    frequency_global = 1 / (double.Parse(Convert.ToString(dt_chc.Rows[start_address + 1][0])) - double.Parse(Convert.ToString(dt_chc.Rows[start_address][0])));
                    frequency_global = frequency_global * (dt_chc_temp.Rows.Count / 2) / dt_chc_temp.Rows.Count;

                    for (i = 0; i <= (dt_chc_temp.Rows.Count - 1); i++)
                    {
                        if (CheckBox_CHC_LOG.Checked)
                        {
                            dt_chc_fft.Rows.Add(new object[] { (frequency - frequency_global), 20 * Math.Log10(Math.Pow((Math.Pow(full_fft[i].Real, 2) + Math.Pow(full_fft[i].Imag, 2)), 0.5)) });
                        }
                        else
                        {
                            dt_chc_fft.Rows.Add(new object[] { (frequency - frequency_global), Math.Pow((Math.Pow(full_fft[i].Real, 2) + Math.Pow(full_fft[i].Imag, 2)), 0.5) });
                        }
                        frequency = frequency + frq_stamp;
                        Application.DoEvents();
                    }

                    for (i = 1; i <= (dt_chc_fft.Rows.Count - 1); i++)
                    {
                        Chart_CHC_FFT.Series["CHC"].Points.AddXY(Math.Round(double.Parse(Convert.ToString(dt_chc_fft.Rows[i][0])), 1).ToString(), Math.Round(double.Parse(Convert.ToString(dt_chc_fft.Rows[i][1])), 1));
                        Chart_CHC_FFT.Series["CHC"].ToolTip = "#AXISLABEL : #VALY";
                        Application.DoEvents();
                    }
                }

                // One pass over the rows tracks each channel's minimum and maximum and adds the
                // time-domain points for all three channels. It counts rows of dt_cha_temp and
                // reads dt_chb_temp and dt_chc_temp at the same index, which works because all
                // three were built over the same row range.
                for (i = 0; i <= dt_cha_temp.Rows.Count - 1; i++)
                {
                    Application.DoEvents();

                    // The min and max are taken after gain, offset and smoothing, so the axis
                    // limits set below fit what is plotted.
                    if (Convert.ToDouble(dt_cha_temp.Rows[i][1]) >= cha_max) cha_max = Convert.ToDouble(dt_cha_temp.Rows[i][1]);
                    if (Convert.ToDouble(dt_cha_temp.Rows[i][1]) <= cha_min) cha_min = Convert.ToDouble(dt_cha_temp.Rows[i][1]);

                    if (Convert.ToDouble(dt_chb_temp.Rows[i][1]) >= chb_max) chb_max = Convert.ToDouble(dt_chb_temp.Rows[i][1]);
                    if (Convert.ToDouble(dt_chb_temp.Rows[i][1]) <= chb_min) chb_min = Convert.ToDouble(dt_chb_temp.Rows[i][1]);

                    if (Convert.ToDouble(dt_chc_temp.Rows[i][1]) >= chc_max) chc_max = Convert.ToDouble(dt_chc_temp.Rows[i][1]);
                    if (Convert.ToDouble(dt_chc_temp.Rows[i][1]) <= chc_min) chc_min = Convert.ToDouble(dt_chc_temp.Rows[i][1]);

                    // Time labels are rounded to four decimals and values to two. As with the
                    // spectra, the string x values make the time axis a row of labels.
                    Chart_CHA.Series["CHA"].Points.AddXY(Math.Round(double.Parse(Convert.ToString(dt_cha_temp.Rows[i][0])), 4).ToString(), Math.Round(double.Parse(Convert.ToString(dt_cha_temp.Rows[i][1])), 2));
                    Chart_CHA.Series["CHA"].ToolTip = "#AXISLABEL : #VALY";
                    Application.DoEvents();

                    Chart_CHB.Series["CHB"].Points.AddXY(Math.Round(double.Parse(Convert.ToString(dt_chb_temp.Rows[i][0])), 4).ToString(), Math.Round(double.Parse(Convert.ToString(dt_chb_temp.Rows[i][1])), 2));
                    Chart_CHB.Series["CHB"].ToolTip = "#AXISLABEL : #VALY";
                    Application.DoEvents();

                    Chart_CHC.Series["CHC"].Points.AddXY(Math.Round(double.Parse(Convert.ToString(dt_chc_temp.Rows[i][0])), 4).ToString(), Math.Round(double.Parse(Convert.ToString(dt_chc_temp.Rows[i][1])), 2));
                    Chart_CHC.Series["CHC"].ToolTip = "#AXISLABEL : #VALY";
                    Application.DoEvents();
                }

                // A typed Ymin applies to all three time charts alike; without one, each chart
                // gets its own minimum less 1, so a channel minimum of 2.3 gives an axis minimum
                // of 1.3. The FFT charts' y limits are not set here.
                if (TextBox_Ymin.Text != "")
                {
                    Chart_CHA.ChartAreas["CHA"].AxisY.Minimum = double.Parse(TextBox_Ymin.Text);
                    Chart_CHB.ChartAreas["CHB"].AxisY.Minimum = double.Parse(TextBox_Ymin.Text);
                    Chart_CHC.ChartAreas["CHC"].AxisY.Minimum = double.Parse(TextBox_Ymin.Text);
                }
                else
                {
                    Chart_CHA.ChartAreas["CHA"].AxisY.Minimum = cha_min - 1;
                    Chart_CHB.ChartAreas["CHB"].AxisY.Minimum = chb_min - 1;
                    Chart_CHC.ChartAreas["CHC"].AxisY.Minimum = chc_min - 1;
                }

                Application.DoEvents();

                // Ymax works the same way, with each channel's maximum plus 1 as the default, so
                // an empty box leaves one unit of margin above the highest point.
                if (TextBox_Ymax.Text != "")
                {
                    Chart_CHA.ChartAreas["CHA"].AxisY.Maximum = double.Parse(TextBox_Ymax.Text);
                    Chart_CHB.ChartAreas["CHB"].AxisY.Maximum = double.Parse(TextBox_Ymax.Text);
                    Chart_CHC.ChartAreas["CHC"].AxisY.Maximum = double.Parse(TextBox_Ymax.Text);
                }
                else
                {
                    Chart_CHA.ChartAreas["CHA"].AxisY.Maximum = cha_max + 1;
                    Chart_CHB.ChartAreas["CHB"].AxisY.Maximum = chb_max + 1;
                    Chart_CHC.ChartAreas["CHC"].AxisY.Maximum = chc_max + 1;
                }

                // The same styling is applied to all six charts on every plot: variable interval
                // counts, major grids on both axes, y labels with two decimals, a user cursor with
                // range selection on x, and full scrollbar buttons on both axes.
                Chart_CHA.ChartAreas["CHA"].AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
                Chart_CHA.ChartAreas["CHA"].AxisX.MajorGrid.Enabled = true;

                Chart_CHA.ChartAreas["CHA"].AxisY.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
                Chart_CHA.ChartAreas["CHA"].AxisY.MajorGrid.Enabled = true;
                Chart_CHA.ChartAreas["CHA"].AxisY.LabelStyle.Enabled = true;
                Chart_CHA.ChartAreas["CHA"].AxisY.LabelStyle.Format = "{0.00}";

                // The x cursor with selection enabled lets the user pick a span of points on the
                // chart. The scrollbar styles set which buttons appear when an axis scrolls.
                Chart_CHA.ChartAreas["CHA"].CursorX.IsUserEnabled = true;
                Chart_CHA.ChartAreas["CHA"].CursorX.IsUserSelectionEnabled = true;
                Chart_CHA.ChartAreas["CHA"].AxisY.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;
                Chart_CHA.ChartAreas["CHA"].AxisX.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;


                Chart_CHB.ChartAreas["CHB"].AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
                Chart_CHB.ChartAreas["CHB"].AxisX.MajorGrid.Enabled = true;

                Chart_CHB.ChartAreas["CHB"].AxisY.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
                Chart_CHB.ChartAreas["CHB"].AxisY.MajorGrid.Enabled = true;
                Chart_CHB.ChartAreas["CHB"].AxisY.LabelStyle.Enabled = true;
                Chart_CHB.ChartAreas["CHB"].AxisY.LabelStyle.Format = "{0.00}";

                Chart_CHB.ChartAreas["CHB"].CursorX.IsUserEnabled = true;
                Chart_CHB.ChartAreas["CHB"].CursorX.IsUserSelectionEnabled = true;
                Chart_CHB.ChartAreas["CHB"].AxisY.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;
                Chart_CHB.ChartAreas["CHB"].AxisX.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;

                Chart_CHC.ChartAreas["CHC"].AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
                Chart_CHC.ChartAreas["CHC"].AxisX.MajorGrid.Enabled = true;

                Chart_CHC.ChartAreas["CHC"].AxisY.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
                Chart_CHC.ChartAreas["CHC"].AxisY.MajorGrid.Enabled = true;
                Chart_CHC.ChartAreas["CHC"].AxisY.LabelStyle.Enabled = true;
                Chart_CHC.ChartAreas["CHC"].AxisY.LabelStyle.Format = "{0.00}";

                Chart_CHC.ChartAreas["CHC"].CursorX.IsUserEnabled = true;
                Chart_CHC.ChartAreas["CHC"].CursorX.IsUserSelectionEnabled = true;
                Chart_CHC.ChartAreas["CHC"].AxisY.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;
                Chart_CHC.ChartAreas["CHC"].AxisX.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;

                // The FFT charts use the names "CHA", "CHB" and "CHC" for their chart areas and
                // series, the same names as the time charts.
                Chart_CHA_FFT.ChartAreas["CHA"].AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
                Chart_CHA_FFT.ChartAreas["CHA"].AxisX.MajorGrid.Enabled = true;

                Chart_CHA_FFT.ChartAreas["CHA"].AxisY.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
                Chart_CHA_FFT.ChartAreas["CHA"].AxisY.MajorGrid.Enabled = true;
                Chart_CHA_FFT.ChartAreas["CHA"].AxisY.LabelStyle.Enabled = true;
                Chart_CHA_FFT.ChartAreas["CHA"].AxisY.LabelStyle.Format = "{0.00}";

                Chart_CHA_FFT.ChartAreas["CHA"].CursorX.IsUserEnabled = true;
                Chart_CHA_FFT.ChartAreas["CHA"].CursorX.IsUserSelectionEnabled = true;
                Chart_CHA_FFT.ChartAreas["CHA"].AxisY.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;
                Chart_CHA_FFT.ChartAreas["CHA"].AxisX.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;

                Chart_CHB_FFT.ChartAreas["CHB"].AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
                Chart_CHB_FFT.ChartAreas["CHB"].AxisX.MajorGrid.Enabled = true;

                Chart_CHB_FFT.ChartAreas["CHB"].AxisY.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
                Chart_CHB_FFT.ChartAreas["CHB"].AxisY.MajorGrid.Enabled = true;
                Chart_CHB_FFT.ChartAreas["CHB"].AxisY.LabelStyle.Enabled = true;
                Chart_CHB_FFT.ChartAreas["CHB"].AxisY.LabelStyle.Format = "{0.00}";

                Chart_CHB_FFT.ChartAreas["CHB"].CursorX.IsUserEnabled = true;
                Chart_CHB_FFT.ChartAreas["CHB"].CursorX.IsUserSelectionEnabled = true;
                Chart_CHB_FFT.ChartAreas["CHB"].AxisY.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;
                Chart_CHB_FFT.ChartAreas["CHB"].AxisX.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;

                Chart_CHC_FFT.ChartAreas["CHC"].AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
                Chart_CHC_FFT.ChartAreas["CHC"].AxisX.MajorGrid.Enabled = true;

                Chart_CHC_FFT.ChartAreas["CHC"].AxisY.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
                Chart_CHC_FFT.ChartAreas["CHC"].AxisY.MajorGrid.Enabled = true;
                Chart_CHC_FFT.ChartAreas["CHC"].AxisY.LabelStyle.Enabled = true;
                Chart_CHC_FFT.ChartAreas["CHC"].AxisY.LabelStyle.Format = "{0.00}";

                Chart_CHC_FFT.ChartAreas["CHC"].CursorX.IsUserEnabled = true;
                Chart_CHC_FFT.ChartAreas["CHC"].CursorX.IsUserSelectionEnabled = true;
                Chart_CHC_FFT.ChartAreas["CHC"].AxisY.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;
                Chart_CHC_FFT.ChartAreas["CHC"].AxisX.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;

                // Charts are shown, the status label hidden and the timer stopped only here, after
                // every step has finished; after a throw, the finally block below restores only
                // the button.
                Chart_CHA.Visible = true;
                Chart_CHB.Visible = true;
                Chart_CHC.Visible = true;

                Chart_CHA_FFT.Visible = true;
                Chart_CHB_FFT.Visible = true;
                Chart_CHC_FFT.Visible = true;
                Label_GS.Visible = false;
                Timer1.Enabled = false;
            }
            finally
            {
                // Runs on success and after a throw inside the try, so an exception there does not
                // leave the button disabled.
                Button_PLOT.Enabled = true;
            }
        }       
    }
}
