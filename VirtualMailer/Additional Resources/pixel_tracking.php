<?php
// Open tracking pixel, uploaded by the program (TrackingDeployer) to the tracking web server. Each e-mail carries
// <img src=".../pixel_tracking.php?id=<message GUID>&cid=<campaign ID>">. Every request adds the row
// "UTC date","GUID","campaign ID","IP address","user agent" to opens_log.php beside this script, which the
// program downloads and reads (TrackingSyncService). The log's first line keeps it from being served.
$log = __DIR__ . '/opens_log.php';
if (!file_exists($log)) {
    file_put_contents($log, "<?php header('HTTP/1.1 404 Not Found'); exit; ?>\n", LOCK_EX);
}
$row = array(gmdate('Y-m-d H:i:s'), $_GET['id'] ?? '', $_GET['cid'] ?? '', $_SERVER['REMOTE_ADDR'] ?? '', $_SERVER['HTTP_USER_AGENT'] ?? '');
$fields = array_map(function ($value) { return '"' . str_replace(array('"', "\r", "\n"), '', $value) . '"'; }, $row);
file_put_contents($log, implode(',', $fields) . "\n", FILE_APPEND | LOCK_EX);

header('Content-Type: image/gif');
header('Cache-Control: no-cache, no-store, must-revalidate');
echo base64_decode('R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==');
